/* Stand-in for the force-feedback wheel library (FSteerForce) that FInput calls. There is no
 * device: forces do nothing; buttons are up, axes centred (0) and hats released (-1) until the
 * host sets them with the FSteerStandInSet* calls. FSteerUpdate moves the current state to the
 * previous one and the set state to the current one. */

#define BUTTONS 128
#define AXES 9
#define POVS 4

static int set_buttons[BUTTONS], cur_buttons[BUTTONS], prev_buttons[BUTTONS];
static float set_axes[AXES], cur_axes[AXES];
static float set_povs[POVS] = { -1, -1, -1, -1 }, cur_povs[POVS] = { -1, -1, -1, -1 },
	prev_povs[POVS] = { -1, -1, -1, -1 };
static int steer_range = 900;

int FSteerInit(int hwnd) { return 1; }
int FSteerClose(void) { return 1; }

int FSteerUpdate(void)
{
	int i;
	for (i = 0; i < BUTTONS; i++) {
		prev_buttons[i] = cur_buttons[i];
		cur_buttons[i] = set_buttons[i];
	}
	for (i = 0; i < AXES; i++)
		cur_axes[i] = set_axes[i];
	for (i = 0; i < POVS; i++) {
		prev_povs[i] = cur_povs[i];
		cur_povs[i] = set_povs[i];
	}
	return 1;
}

int IsConnect(int index) { return 0; }
int IsPlayer(int index, int type) { return 0; }
void SetSteerRange(int index, int range) { steer_range = range; }
int GetSteerRange(int index) { return steer_range; }

void PlaySpringForce(int index, int offset, int saturation, int coefficient) {}
void StopSpringForce(int index) {}
void PlayConstantForce(int index, int magnitude) {}
void StopConstantForce(int index) {}
void PlayDamperForce(int index, int coefficient) {}
void StopDamperForce(int index) {}
void PlaySideCollisionForce(int index, int magnitude) {}
void PlayFrontalCollisionForce(int index, int magnitude) {}
void PlayDirtRoadEffect(int index, int magnitude) {}
void StopDirtRoadEffect(int index) {}
void PlayBumpyRoadEffect(int index, int magnitude) {}
void StopBumpyRoadEffect(int index) {}
void PlaySlipperyRoadEffect(int index, int magnitude) {}
void StopSlipperyRoadEffect(int index) {}
void PlaySurfaceEffect(int index, int type, int magnitude, int period) {}
void StopSurfaceEffect(int index) {}
void PlayCarAirborne(int index) {}
void StopCarAirborne(int index) {}
void PlaySoftstopForce(int index, int range) {}
void StopSoftstopForce(int index) {}

float GetAxisState(int axis) { return axis >= 0 && axis < AXES ? cur_axes[axis] : 0; }
float GetCurrentPov(int pov) { return pov >= 0 && pov < POVS ? cur_povs[pov] : -1; }
float GetPreviousPov(int pov) { return pov >= 0 && pov < POVS ? prev_povs[pov] : -1; }
int GetCurrentButton(int button) { return button >= 0 && button < BUTTONS && cur_buttons[button]; }
int GetPreviousButton(int button) { return button >= 0 && button < BUTTONS && prev_buttons[button]; }

/* The host's side. */
void FSteerStandInSetAxis(int axis, float state) { if (axis >= 0 && axis < AXES) set_axes[axis] = state; }
void FSteerStandInSetButton(int button, int down) { if (button >= 0 && button < BUTTONS) set_buttons[button] = down; }
void FSteerStandInSetPov(int pov, float value) { if (pov >= 0 && pov < POVS) set_povs[pov] = value; }
