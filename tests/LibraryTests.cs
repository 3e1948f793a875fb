/*
 * Checks the CytaLia library one behaviour at a time: key and mouse inputs filling control
 * objects, four-way control vectors, top-down, charge and platformer movement, splatter particles
 * and arcs, timed destruction, and weapon cycling and firing. Body, Floor and Walker assemble the
 * rigidbodies, rotated box floors and walkers the facts share. Each fact then runs frames with
 * named keys held and reads controls, velocities, animator flags and object counts.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using CytaLia.Control;
using CytaLia.Juice;
using CytaLia.Lifecycle;
using CytaLia.Movement;
using CytaLia.Weapons;
using Xunit;
using static Program;

// The CytaLia component library.
public class LibraryTests : SceneTest
{
	static GameObject Body(string name, Vector2 position, Vector2 velocity = default)
	{
		GameObject body = Make(name, position);
		Add<Rigidbody2D>(body, b => b.velocity = velocity);
		return body;
	}

	static GameObject Floor(float degrees = 0, Vector2 center = default, float width = 40)
	{
		GameObject floor = Make("Floor", center);
		floor.transform.eulerAngles = new Vector3(0, 0, degrees);
		Add<BoxCollider2D>(floor, b => b.size = new Vector2(width, 1));
		return floor;
	}

	/// <summary>
	/// Turning the walker with its floor makes local down, which the ground probes follow, point
	/// into a floor tilted the same way.
	/// </summary>
	static PlatformerCore Walker(Vector2 position, float degrees = 0)
	{
		GameObject walker = Body("Walker", position);
		walker.transform.eulerAngles = new Vector3(0, 0, degrees);
		Add<CircleCollider2D>(walker);
		Add<Animator>(walker);
		return Add<PlatformerCore>(walker);
	}

	[Fact]
	public void ButtonPressInputLatchesOneTriggerPerPressAndHoldsWhileDown()
	{
		GameObject car = Body("Car", Vector2.zero);
		Brakes brakes = Add<Brakes>(car);
		Press(car, brakes, KeyCode.Space, KeyCode.Return);

		// Space and Return both feed the brakes. A press latches one trigger and Clear consumes
		// it. Holding on raises no new trigger while Held stays true, and Return alone triggers
		// again.
		Run(1, KeyCode.Space);
		Assert.True(brakes.Controls.isTriggered());
		brakes.Controls.Clear();
		Run(3, KeyCode.Space);
		Assert.False(brakes.Controls.isTriggered());
		Assert.True(brakes.Controls.Held);
		Run(1);
		Assert.False(brakes.Controls.Held);
		Run(1, KeyCode.Return);
		Assert.True(brakes.Controls.isTriggered());
		Assert.True(brakes.Controls.Held);
	}

	[Fact]
	public void InputsWithNothingAssignedLogErrorsAndDoNothing()
	{
		GameObject box = Make("Box", Vector2.zero);
		Add<ButtonPressInput>(box);
		Add<FourWayInput>(box);
		Add<MouseClickInput>(box);
		Run(2, KeyCode.Space, KeyCode.Mouse0);
		// Each unassigned input logs an error naming its type and object; MouseClickInput is
		// checked only for the missing control.
		Assert.Contains("ButtonPressInput on Box has not been assigned anything to Control", Errors);
		Assert.Contains("ButtonPressInput on Box has no bindings assigned", Errors);
		Assert.Contains("FourWayInput on Box has not been assigned anything to Control", Errors);
		Assert.Contains("FourWayInput on Box has no bindings assigned", Errors);
		Assert.Contains("MouseClickInput on Box has not been assigned anything to Control", Errors);
	}

	[Fact]
	public void MouseClickInputTriggersOnItsButton()
	{
		GameObject car = Body("Car", Vector2.zero);
		Brakes left = Add<Brakes>(car), right = Add<Brakes>(car);
		Add<MouseClickInput>(car, i => i.ToControl = left);
		Add<MouseClickInput>(car, i => { i.ToControl = right; i.RightClick = true; });

		// Mouse0 drives only the left-button input. On the next frame Mouse1 releases left's Held
		// and triggers the input with RightClick set.
		Run(1, KeyCode.Mouse0);
		Assert.True(left.Controls.isTriggered() && left.Controls.Held);
		Assert.False(right.Controls.isTriggered() || right.Controls.Held);
		Run(1, KeyCode.Mouse1);
		Assert.False(left.Controls.Held);
		Assert.True(right.Controls.isTriggered() && right.Controls.Held);
	}

	[Fact]
	public void FourWayInputFillsControlsFromAnyKeySet()
	{
		GameObject body = Body("Body", Vector2.zero);
		MovementTopDown move = Add<MovementTopDown>(body);
		Add<FourWayInput>(body, i =>
		{
			i.ToControl = move;
			i.Bindings = new List<FourWayInput.InputBinding>
			{
				new FourWayInput.InputBinding { Up = KeyCode.W, Left = KeyCode.A, Down = KeyCode.S, Right = KeyCode.D },
				new FourWayInput.InputBinding { Up = KeyCode.UpArrow, Left = KeyCode.LeftArrow, Down = KeyCode.DownArrow, Right = KeyCode.RightArrow },
			};
		});

		// W from one key set and RightArrow from the other combine into a unit diagonal. The next
		// frame, with W alone, clears Right, so the controls follow the keys frame by frame.
		Run(1, KeyCode.W, KeyCode.RightArrow);
		Near(new Vector2(0.7071f, 0.7071f), move.Controls.GetAsVector());
		Run(1, KeyCode.W);
		Assert.False(move.Controls.Get(ControlsFourWay.ControlDir.Right));
		Near(new Vector2(0, 1), move.Controls.GetAsVector());
	}

	[Fact]
	public void ControlsFourWayPrefersUpAndRightAndKeepsDiagonalsUnitLength()
	{
		var controls = new ControlsFourWay();
		Assert.Equal(Vector2.zero, controls.GetAsVector());
		foreach(ControlsFourWay.ControlDir dir in new[] { ControlsFourWay.ControlDir.Up, ControlsFourWay.ControlDir.Down, ControlsFourWay.ControlDir.Left, ControlsFourWay.ControlDir.Right })
			controls.Set(dir);
		// With all four directions set, up and right win, and the diagonal is scaled to length 1,
		// each part 1/√2 ≈ 0.7071.
		Near(new Vector2(0.7071f, 0.7071f), controls.GetAsVector());
		Near(new Vector2(1, 0), controls.GetHorizVector());
		Near(new Vector2(0, 1), controls.GetVertVector());

		controls.Clear();
		controls.Set(ControlsFourWay.ControlDir.Down);
		controls.Set(ControlsFourWay.ControlDir.Left);
		Near(new Vector2(-0.7071f, -0.7071f), controls.GetAsVector());
		Near(new Vector2(-1, 0), controls.GetHorizVector());
		Near(new Vector2(0, -1), controls.GetVertVector());
	}

	[Fact]
	public void MouseAimSetsTheWorldPointUnderTheMouse()
	{
		Add<Camera>(Make("Main Camera", new Vector2(2, 1)));
		GameObject gun = Make("Gun", Vector2.zero);
		Aimable aim = Add<Aimable>(gun);
		Add<MouseAim>(gun);
		// Host.Frame is called directly to put the mouse at (700, 150) instead of Run's (400,
		// 300). With the camera at (2, 1), the aim point lands at (7, -1.5).
		Host.Frame(new Vector3(700, 150));
		Near(new Vector2(7, -1.5f), aim.AimPoint);
	}

	[Fact]
	public void MovementTopDownDrivesUpToItsLimitAndFrictionNeverReverses()
	{
		GameObject body = Body("Body", Vector2.zero);
		MovementTopDown move = Add<MovementTopDown>(body);
		Add<FourWayInput>(body, i => { i.ToControl = move; i.Bindings = new List<FourWayInput.InputBinding> { new FourWayInput.InputBinding { Right = KeyCode.D } }; });
		Rigidbody2D rb = body.GetComponent<Rigidbody2D>();

		// Thirty frames of D bring the x speed near 6. Once D is released, every frame must leave
		// the speed non-negative and it ends at exactly zero, so friction stops the body without
		// reversing it.
		Run(30, KeyCode.D);
		Assert.InRange(rb.velocity.x, 5.59f, 6.41f);
		for(int i = 0; i < 20; i++)
		{
			Run(1);
			Assert.True(rb.velocity.x >= 0);
		}
		Assert.Equal(Vector2.zero, rb.velocity);
	}

	[Fact]
	public void MovementChargeBoostsAlongVelocityAndConsumesTheTriggerAtRest()
	{
		GameObject body = Body("Body", Vector2.zero);
		MovementCharge charge = Add<MovementCharge>(body);
		Press(body, charge, KeyCode.Space);
		Rigidbody2D rb = body.GetComponent<Rigidbody2D>();

		// A press at rest is spent without a boost, and a later frame at (1, 0) keeps that speed.
		// A fresh press then adds 12 along the velocity, reaching 13, and one more held frame adds
		// 0.8.
		Run(2, KeyCode.Space);
		Run(1);
		Assert.False(charge.Controls.isTriggered());
		rb.velocity = new Vector2(1, 0);
		Run(1);
		Near(new Vector2(1, 0), rb.velocity);

		Run(2, KeyCode.Space);
		Near(new Vector2(13, 0), rb.velocity);
		Run(1, KeyCode.Space);
		Near(new Vector2(13.8f, 0), rb.velocity);
	}

	[Fact]
	public void PlatformerCoreProbesAlongLocalDown()
	{
		// (-0.5, 0.866) is the unit normal of the 30 degree floor, which the core reports as its
		// ground normal while Jump stays off.
		Floor(30);
		PlatformerCore core = Walker(new Vector2(-0.5f, 0.866f), 30);
		Animator anim = core.GetComponent<Animator>();
		Run(1);
		Assert.True(core.IsTouchingGround());
		Near(new Vector2(-0.5f, 0.866f), core.GetAvgNormalToGround());
		Assert.False(anim.GetBool("Jump"));

		// Moved three units along that normal, the walker is airborne: the normal drops to zero,
		// Jump turns on and Run is forced off.
		core.transform.position = new Vector2(-1.5f, 2.6f);
		anim.SetBool("Run", true);
		Run(1);
		Assert.False(core.IsTouchingGround());
		Assert.Equal(Vector2.zero, core.GetAvgNormalToGround());
		Assert.True(anim.GetBool("Jump"));
		Assert.False(anim.GetBool("Run"));
	}

	[Fact]
	public void PlatformerCoreIsGroundedWhenOnlyItsRightProbeHits()
	{
		// This floor spans x 0 to 20, so a walker at x = -0.3 reaches it only with its right
		// probe.
		Floor(0, new Vector2(10, -0.5f), 20);
		PlatformerCore core = Walker(new Vector2(-0.3f, 0.5f));
		Run(1);
		Assert.True(core.IsTouchingGround());
	}

	[Fact]
	public void PlatformerWalkingDrivesToTheLimitFlipsFacingAndStopsByFriction()
	{
		Floor(0, new Vector2(0, -0.5f));
		PlatformerCore core = Walker(new Vector2(0, 0.5f));
		var walk = Add<PlatformerHorizontalMovement>(core.gameObject);
		Add<FourWayInput>(core.gameObject, i => { i.ToControl = walk; i.Bindings = new List<FourWayInput.InputBinding> { new FourWayInput.InputBinding { Left = KeyCode.A, Right = KeyCode.D } }; });
		Rigidbody2D rb = core.GetComponent<Rigidbody2D>();

		// Twenty frames of D reach 6.4 with Run on. Two frames of A flip localScale.x to -1, and
		// fifteen free frames stop the body and clear Run.
		Run(20, KeyCode.D);
		Near(new Vector2(6.4f, 0), rb.velocity);
		Assert.True(core.GetComponent<Animator>().GetBool("Run"));
		Run(2, KeyCode.A);
		Assert.Equal(-1, walk.transform.localScale.x);
		Run(15);
		Assert.Equal(Vector2.zero, rb.velocity);
		Assert.False(core.GetComponent<Animator>().GetBool("Run"));
	}

	[Fact]
	public void PlatformerFrictionActsAlongATiltedGround()
	{
		Floor(30);
		PlatformerCore core = Walker(new Vector2(-0.5f, 0.866f), 30);
		Add<PlatformerHorizontalMovement>(core.gameObject);
		Rigidbody2D rb = core.GetComponent<Rigidbody2D>();
		// (2.598, 1.5) is speed 3 along the 30 degree slope, and five frames of friction bring it
		// to zero.
		rb.velocity = new Vector2(2.598f, 1.5f);
		Run(5);
		Near(Vector2.zero, rb.velocity);
	}

	[Fact]
	public void PlatformerJumpLeavesTheGroundDecaysOnReleaseAndDropsMidAirPresses()
	{
		Floor(0, new Vector2(0, -0.5f));
		PlatformerCore core = Walker(new Vector2(0, 0.5f));
		var jump = Add<PlatformerJumpImpulse>(core.gameObject);
		Press(core.gameObject, jump, KeyCode.Space);
		Rigidbody2D rb = core.GetComponent<Rigidbody2D>();

		// Three frames on Space give 24 upward, and two released frames take 3 off. Pressing again
		// mid-air takes 3 more and leaves no trigger latched.
		Run(3, KeyCode.Space);
		Near(new Vector2(0, 24), rb.velocity);
		Run(2);
		Near(new Vector2(0, 21), rb.velocity);
		Run(2, KeyCode.Space);
		Near(new Vector2(0, 18), rb.velocity);
		Assert.False(jump.Controls.isTriggered());
	}

	[Fact]
	public void JuiceSplatterSplattersOnStartMessageAndDestroy()
	{
		GameObject fx = Make("Fx", new Vector2(1, 2));
		Add<JuiceSplatter>(fx, j => { j.Sprites = new List<Sprite> { new Sprite { name = "drop" } }; j.Count = 3; j.TriggerOnStart = true; j.TriggerOnMessage = "boom"; });
		Run(1);
		Assert.Equal(3, Count("FXSplatter Particle"));
		GameObject particle = GameObject.Find("FXSplatter Particle");
		Assert.Equal("drop", particle.GetComponent<SpriteRenderer>().sprite.name);
		Assert.NotNull(particle.GetComponent<PathArc>());

		// SendMessage delivers at once: "other" adds nothing and "boom" adds three particles.
		// Destroying the object adds three more after the next frame.
		fx.transform.SendMessage("JuiceTrigger", "other");
		Assert.Equal(3, Count("FXSplatter Particle"));
		fx.transform.SendMessage("JuiceTrigger", "boom");
		Assert.Equal(6, Count("FXSplatter Particle"));
		Object.Destroy(fx);
		Run(1);
		Assert.Equal(9, Count("FXSplatter Particle"));
	}

	[Fact]
	public void JuiceSplatterOnAnIntervalStartsHalfAnIntervalIn()
	{
		Add<JuiceSplatter>(Make("Fx", Vector2.zero), j => { j.Sprites = new List<Sprite> { new Sprite() }; j.Count = 1; j.TriggerOnInterval = 0.1f; });
		// With an interval of 0.1, nothing spawns in 3 frames, the first particle appears on the
		// fourth, and the second by the tenth.
		Run(3);
		Assert.Equal(0, Count("FXSplatter Particle"));
		Run(1);
		Assert.Equal(1, Count("FXSplatter Particle"));
		Run(6);
		Assert.Equal(2, Count("FXSplatter Particle"));
	}

	[Fact]
	public void PathArcFliesTheArcAndIsDestroyedBelowFloor()
	{
		Add<PathArc>(Make("Particle", Vector2.zero), p => { p.PeakHeight = 1; p.Floor = -0.6f; p.XVel = 2; p.UpTime = 0.5f; });
		Run(13);
		// The expected x of 0.48 is what XVel 2 covers in 0.24 seconds. The particle lasts 29
		// frames and is gone after the 30th.
		Near(new Vector2(0.48f, 0.9984f), GameObject.Find("Particle").transform.position);
		Run(16);
		Assert.Equal(1, Count("Particle"));
		Run(1);
		Assert.Equal(0, Count("Particle"));
	}

	[Fact]
	public void DestroyTimerDestroysAfterLifetime()
	{
		Add<DestroyTimer>(Make("Spark", Vector2.zero), d => d.Lifetime = 0.1f);
		Run(5);
		Assert.Equal(1, Count("Spark"));
		Run(3);
		Assert.Equal(0, Count("Spark"));
	}

	[Fact]
	public void ControlsWeaponReadiesTheFirstCyclesWithWrapAndDrops()
	{
		GameObject holder = Make("Holder", Vector2.zero);
		ControlsWeapon controls = Add<ControlsWeapon>(holder);
		WeaponCore[] weapons = Enumerable.Range(0, 3).Select(i =>
		{
			GameObject weapon = Make("Weapon" + i, Vector2.zero, holder.transform);
			Add<SpriteRenderer>(weapon);
			return Add<WeaponCore>(weapon);
		}).ToArray();
		bool[] Ready() => weapons.Select(w => w.IsReady).ToArray();

		// Only the first weapon starts ready and the others' sprites are hidden. Each separate E
		// press readies the next weapon, and the third press wraps back to the first.
		Run(1);
		Assert.Equal(new[] { true, false, false }, Ready());
		Assert.False(weapons[1].GetComponent<SpriteRenderer>().enabled);
		Run(1, KeyCode.E);
		Assert.Equal(new[] { false, true, false }, Ready());
		Assert.True(weapons[1].GetComponent<SpriteRenderer>().enabled);
		Run(1);
		Run(1, KeyCode.E);
		Run(1);
		Run(1, KeyCode.E);
		Assert.Equal(new[] { true, false, false }, Ready());

		// Dropping unparents the ready weapon and clears ready and held, and
		// WeaponInventoryChanged then readies the next weapon. Equip reparents the first weapon to
		// the holder and readies it.
		controls.DropWeapon();
		Assert.False(weapons[0].IsReady || weapons[0].IsHeld);
		Assert.Null(weapons[0].transform.parent);
		controls.WeaponInventoryChanged();
		Assert.Equal(new[] { false, true, false }, Ready());
		weapons[0].Equip(holder.transform);
		Assert.True(weapons[0].IsReady && weapons[0].IsHeld);
		Assert.Equal(holder.transform, weapons[0].transform.parent);
	}

	[Fact]
	public void GunFiresWithInheritedVelocityAndWaitsOutItsRefireDelay()
	{
		BuildSounds();
		GameObject holder = Body("Holder", Vector2.zero, new Vector2(10, 0));
		ControlsWeapon controls = Add<ControlsWeapon>(holder);
		GameObject gun = Make("Gun", Vector2.zero, holder.transform);
		Add<SpriteRenderer>(gun);
		Add<WeaponCore>(gun);
		GameObject firePoint = Make("FirePoint", new Vector2(0, 1), gun.transform);
		GameObject shot = Body("Shot", Vector2.zero);
		shot.GetComponent<Rigidbody2D>().mass = 2;
		Add<Gun>(gun, g => { g.FirePoint = firePoint.transform; g.ProjectilePrefab = Host.Prefab(shot); });

		// The holder moves at (10, 0) and the fire point sits 1 above the gun. One trigger spawns
		// a shot at (3, 20) with one Shoot sound.
		Run(30);
		controls.Controls.Trigger();
		Run(1);
		Assert.Equal(1, Count("Shot(Clone)"));
		Near(new Vector2(3, 20), GameObject.Find("Shot(Clone)").GetComponent<Rigidbody2D>().velocity);
		Assert.Equal(1, Plays("Shoot"));

		// An immediate second trigger adds no shot. After 30 more frames another trigger spawns a
		// second one.
		controls.Controls.Trigger();
		Run(1);
		Assert.Equal(1, Count("Shot(Clone)"));
		Run(30);
		controls.Controls.Trigger();
		Run(1);
		Assert.Equal(2, Count("Shot(Clone)"));
	}
}
