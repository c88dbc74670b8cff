/* Stand-in for the one window call FInput makes: there is no window system, so no window. */
int GetForegroundWindow(void) { return 0; }
