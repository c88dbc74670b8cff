/*
 * Flat record of a car's tuning, grouped by the middle part of each field name: weight, aero,
 * transmission, engine, brake, front and rear wheel, and front and rear suspension. Nothing here
 * reads or writes the file, so that is left to FSave, and the class itself carries no logic.
 */
using DALLERO.Toollib;

/// <summary>
/// A car's description as data/profile/<car name>.ini holds it: section and key come from each
/// field's name, enums are stored as ints.
/// </summary>
public class CarProfile : FSave
{
	/// <summary>
	/// The weight group is the mass plus three percent values that split it front to rear, right to
	/// left and up to down.
	/// </summary>
	public float save_weight_mass;
	public float save_weight_frontpercent;
	public float save_weight_rightpercent;
	public float save_weight_uppercent;
	public float save_aero_cx;
	public float save_aero_sx;
	public float save_aero_frontdownforce;
	public float save_aero_reardownforce;
	/// <summary>
	/// Besides the differential lock and the clutch torque, this group holds the final drive,
	/// gearr, the pair of shift rpm values and the forward ratios.
	/// </summary>
	public float save_transmission_difflockcoef;
	public float save_transmission_clutchmaxtorque;
	public float save_transmission_finaldrive;
	public float save_transmission_gearr;
	public float save_transmission_geardownrpm;
	public float save_transmission_gearuprpm;
	/// <summary>
	/// Only five forward ratios have fields, gear1 to gear5.
	/// </summary>
	public float save_transmission_gear1;
	public float save_transmission_gear2;
	public float save_transmission_gear3;
	public float save_transmission_gear4;
	public float save_transmission_gear5;
	public float save_engine_maxtorque;
	public float save_engine_braketorqueratio;
	public float save_engine_cutrpm;
	public float save_engine_idlerpm;
	public float save_engine_inertiaratio;
	public float save_engine_maxtorquerpm;
	public bool save_engine_revlimiter;
	public bool save_engine_turbocharged;
	public float save_engine_turbopressure;
	public bool save_engine_usetc;
	public float save_brake_frontpersent;
	public float save_brake_maxtorque;
	public bool save_brake_useabs;
	/// <summary>
	/// Front and rear wheels carry the same five keys: discdiam, pressure, profile, tyretype and
	/// width.
	/// </summary>
	public float save_frontwheel_discdiam;
	public float save_frontwheel_pressure;
	public float save_frontwheel_profile;
	/// <summary>
	/// One of three int fields, with the two suspType ones, that hold an enum value.
	/// </summary>
	public int save_frontwheel_tyretype;
	public float save_frontwheel_width;
	public float save_rearwheel_discdiam;
	public float save_rearwheel_pressure;
	public float save_rearwheel_profile;
	public int save_rearwheel_tyretype;
	public float save_rearwheel_width;
	/// <summary>
	/// Only the front suspension has ackerman, caster and frontLock, so the front group has 13
	/// fields and the rear group 10.
	/// </summary>
	public float save_frontSuspension_ackerman;
	public float save_frontSuspension_camber;
	public float save_frontSuspension_caster;
	public float save_frontSuspension_fastBump;
	public float save_frontSuspension_fastRebound;
	public float save_frontSuspension_frontLock;
	public float save_frontSuspension_slowBump;
	public float save_frontSuspension_slowRebound;
	public float save_frontSuspension_springLength;
	public float save_frontSuspension_stabilizer;
	public float save_frontSuspension_stiffness;
	public int save_frontSuspension_suspType;
	public float save_frontSuspension_toeIn;
	public float save_rearSuspension_camber;
	public float save_rearSuspension_fastBump;
	public float save_rearSuspension_fastRebound;
	public float save_rearSuspension_slowBump;
	public float save_rearSuspension_slowRebound;
	public float save_rearSuspension_springLength;
	public float save_rearSuspension_stabilizer;
	public float save_rearSuspension_stiffness;
	public int save_rearSuspension_suspType;
	public float save_rearSuspension_toeIn;
}
