/*
 * Pushes shared settings into other firework components: a color palette into explosions and the
 * rocket, and a smoke velocity and glow size growth into particle components.
 */
using UnityEngine;

[System.Serializable]
public class SmokeSettingsClass {
	public Vector3 randomVelocity;
}

public class UpdateSettings : MonoBehaviour {

	public Color[] colors;
	public Explosion[] fireWorks; 
	public ParticleEmitter[] smokeEffects;
	public GameObject[] glowEffects;
	public Rocket rocket;
	public SmokeSettingsClass smokeSettings;
	public float glowGrow;

    public void ChangeColors()
    {
        for (var i = 0; i < fireWorks.Length; i++)
        {
            for (var j = 0; j < colors.Length; j++)
            {
                // Copies by index into existing arrays, so every target array must be at least as
                // long as colors; extra entries keep their old values.
                fireWorks[i].explosionColors[j] = colors[j];
            }
        }

        for (var i = 0; i < colors.Length; i++)
        {
            rocket.colors[i] = colors[i];
        }
    }

	public void SmokeSettings(){
	for (var i = 0; i < smokeEffects.Length; i++) {

	smokeEffects[i].rndVelocity = smokeSettings.randomVelocity;

	}

	for (var i = 0; i < glowEffects.Length; i++) {
	(glowEffects[i].GetComponent(typeof(ParticleAnimator)) as ParticleAnimator).sizeGrow = glowGrow;
	}
	}
}
