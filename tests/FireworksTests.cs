/*
 * Drives the fireworks scene, scene 5, through the shared host and checks rockets, bursts, trails,
 * smoke, settings and named callbacks at set times. Launch fixes each rocket's burst at 1 s, so
 * waits of 0.5 then 0.6 fall just before and just after it. Trails gathers the live Gravity
 * components, which make up the trail pieces.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class FireworksTests : Play {
	// Loads the fireworks with every rocket bursting at 1 s into the named explosion.
	static void Launch(string explosion) {
		Run("load 5");
		foreach(Rocket rocket in Object.FindObjectsOfType(typeof(Rocket))) {
			rocket.explosions = new[] { (Transform)Resources.Load(explosion, typeof(Transform)) };
			rocket.timeMin = rocket.timeMax = 1;
		}
	}

	static Gravity[] Trails => Object.FindObjectsOfType(typeof(Gravity)).Cast<Gravity>().ToArray();

	[Fact]
	public void ARocketRisesBurstsUnderTheLauncherThrowsFadingTrailsAndLeavesItsSmoke() {
		Launch("ExplosionTrails");
		Run("wait 0.5");
		Rocket rocket = Find<Rocket>("Rocket1");
		Assert.True(rocket.transform.position.y > -190);
		// Contains compares Color by struct equality, so the tint must match one listed colour
		// exactly, alpha included.
		Assert.Contains(rocket.renderer.material.GetColor("_TintColor"), rocket.colors);
		Run("wait 0.6");
		Explosion explosion = Find<Explosion>("ExplosionTrails");
		Assert.Equal("RocketLauncher", explosion.transform.parent.name);
		// This goes through UnityEngine.Object's == operator, so a glow marked destroyed counts as
		// null even though the field still holds it.
		Assert.True(rocket.glow == null);
		Assert.False(rocket.particleEmitter.emit);
		Assert.True(rocket.smokeTrail.parent == null);
		Assert.False(rocket.smokeTrail.particleEmitter.emit);

		Color[] bursts = Object.FindObjectsOfType(typeof(Explosion)).Select(e => ((Explosion)e).glow.material.GetColor("_TintColor")).ToArray();
		Assert.Equal(16, Trails.Length);
		foreach(Gravity trail in Trails) {
			Assert.Equal("RocketLauncher", trail.transform.parent.name);
			// Only red, green and blue must match a burst's tint; alpha is left out.
			Assert.Contains(bursts, b => b.r == trail.col.r && b.g == trail.col.g && b.b == trail.col.b);
			Assert.Equal(trail.col, trail.renderer.material.GetColor("_TintColor"));
		}
		Run("wait 1");
		foreach(Gravity trail in Trails) {
			Assert.True(trail.rigidbody.velocity.y < 0);
			// One second later every piece is falling and its red channel is below its starting
			// colour.
			Assert.True(trail.renderer.material.GetColor("_TintColor").r < trail.col.r);
		}
		Run("wait 2");
		// At 4.1 s from the load (0.5 + 0.6 + 1 + 2) no trail piece remains.
		Assert.Empty(Trails);
	}

	[Fact]
	public void SettingsCopyTheirColoursIntoTheEffectsAndSmokeAndGlowIntoTheEmitters() {
		Run("load 5", "send Settings ChangeColors", "send Settings SmokeSettings");
		UpdateSettings settings = Find<UpdateSettings>("Settings");
		foreach(Explosion explosion in settings.fireWorks) Assert.Equal(settings.colors, explosion.explosionColors);
		foreach(ParticleEmitter smoke in settings.smokeEffects) Assert.Equal(new Vector3(2, 5, 2), smoke.rndVelocity);
		foreach(GameObject glow in settings.glowEffects) Assert.Equal(0.5f, glow.GetComponent<ParticleAnimator>().sizeGrow);
		Run("wait 0.1");
		Assert.Contains(settings.rocket.renderer.material.GetColor("_TintColor"), settings.colors);
	}

	[Fact]
	public void CallbacksByNameSetTheVolumeAndPlayAndTurnTheObjectYellow() {
		// The 0.5 travels with the message and must reappear in the audio log line with two
		// decimals.
		Run("load 5", "send Callback PlaySound 0.5", "send Callback ChangeToYellow");
		Assert.Contains("called back", Log);
		Assert.Contains("AudioSource Callback plays at volume 0.50", Log);
		Assert.Equal(Color.yellow, Find<Renderer>("Callback").material.color);
	}

	[Fact]
	public void ABasicExplosionTintsItselfAndThrowsNoTrails() {
		Launch("ExplosionBasic");
		Run("wait 1.1");
		Explosion explosion = Find<Explosion>("ExplosionBasic");
		Assert.Equal(explosion.glow.material.GetColor("_TintColor").g, explosion.renderer.material.GetColor("_TintColor").g);
		Assert.Empty(Trails);
	}

	[Fact]
	public void ACracklingExplosionCracklesInItsColour065SecondsAfterTheBurst() {
		Launch("ExplosionCrackle");
		// With the burst at 1 s, 1.6 s is 0.6 s after it and too early for the crackle, while 1.7
		// s is past the 0.65 s delay.
		Run("wait 1.6");
		Assert.Null(GameObject.Find("Crackle"));
		Run("wait 0.1");
		Assert.Equal(Find<Explosion>("ExplosionCrackle").renderer.material.GetColor("_TintColor"), Find<Renderer>("Crackle").material.GetColor("_TintColor"));
	}

	[Fact]
	public void SmokeStopsEmittingAfterItsTime() {
		Run("load 5", "wait 0.7");
		ParticleEmitter smoke = Find<Rocket>("Rocket1").smokeTrail.particleEmitter;
		Assert.True(smoke.emit);
		Run("wait 0.2");
		Assert.False(smoke.emit);
	}
}
