/*
 * Runs an endless ambient particle cycle. Start launches Thread_Timer, which picks one of four
 * looks at random and emits for 20 to 60 seconds. It then stops emission and rests 30 to 240
 * seconds before choosing again. Each look recolors every color-animation key, puts its material
 * in the renderer's first slot and randomizes the force before enabling emission.
 */
using UnityEngine;
using System.Collections;


public class SceneEffect : TPObject {
	
	public ParticleRenderer		ParticleRenderer;
	public ParticleAnimator		ParticleAnimator;
	
	public Material				materialPaper;
	public Material				materialLeaf;
	public Material				materialBubble;
	public Material				materialMoney;
	
	delegate void RndColor(ref Color o);
	
	IEnumerator Thread_Timer(TPCode t) {
		while (true) {
			int r = TPUnity.random.Next(4);
			switch (r) {
			case 0 : StartEmitPaper(); break;
			case 1 : StartEmitLeaf(); break;
			case 2 : StartEmitBubble(); break;
			case 3 : StartEmitMoney(); break;
			}
			
			yield return t.Idle(TPMath.RandomFloat(20, 60));
			particleEmitter.emit = false;
			yield return t.Idle(TPMath.RandomFloat(30, 240));
		}
	}
	/// <summary>
	/// Each channel lands between 0.2 and about 1, keeping the colors bright. Alpha keeps whatever
	/// value the key already had.
	/// </summary>
	void RndColorAll(ref Color o) {
		o.r = TPMath.RandomFloat(0.2f, 1.001f);
		o.g = TPMath.RandomFloat(0.2f, 1.001f);
		o.b = TPMath.RandomFloat(0.2f, 1.001f);
	}
	
	/// <summary>
	/// This is the darker range, 0 to 0.7 per channel, and only the leaf look uses it.
	/// </summary>
	void RndColorLow(ref Color o) {
		o.r = TPMath.RandomFloat(0f, 0.7f);
		o.g = TPMath.RandomFloat(0f, 0.7f);
		o.b = TPMath.RandomFloat(0f, 0.7f);
	}
	
	void RndParticleColors(RndColor r) {
		Color[]		c = ParticleAnimator.colorAnimation;
		
		for (int i = 0; i < c.Length; i++) r(ref c[i]);
		
		ParticleAnimator.colorAnimation = c;	
	}
	void ParticleMaterial(Material m) {
		Material[]	mt = ParticleRenderer.materials;
		mt[0] = m;
		ParticleRenderer.materials = mt;
	}
	void RndForce() {
		// The horizontal push is random within ±80 on x and z, with a fixed downward −50 on y.
		ParticleAnimator.force = new Vector3(TPMath.RandomFloat(-80, 80), -50, TPMath.RandomFloat(-80, 80));
		ParticleAnimator.rndForce = new Vector3(TPMath.RandomFloat(80, 25), TPMath.RandomFloat(80, 25), TPMath.RandomFloat(80, 25));
	}
	void StartEmitPaper() {
		RndParticleColors(RndColorAll);
		ParticleMaterial(materialPaper);
		RndForce();
		particleEmitter.emit = true;
	}
	void StartEmitMoney() {
		RndParticleColors(RndColorAll);
		ParticleMaterial(materialMoney);
		RndForce();
		particleEmitter.emit = true;
	}
	void StartEmitBubble() {
		RndParticleColors(RndColorAll);
		ParticleMaterial(materialBubble);
		RndForce();
		particleEmitter.emit = true;
	}
	void StartEmitLeaf() {
		RndParticleColors(RndColorLow);
		ParticleMaterial(materialLeaf);
		RndForce();
		particleEmitter.emit = true;
	}
	void Start() {
		NewThread(Thread_Timer);
	}
}
