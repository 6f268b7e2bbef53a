/*
 * A gun on a cell. Each tick it marks the cells within 3 of it in MinionManager.inrange, and when
 * it has reloaded (5 ticks) it shoots the first enemy in that range.
 */
using UnityEngine;

public class sentrygun : Actor {

	public int range = 3;
	public int reload = 5; //ticks until it can shoot again

	public override void Hide(){
		renderer.enabled = false;
	}

	public override void Show(){
		renderer.enabled = true;
	}

	public override void OnTick(){
		bool[,,] inrange = MinionManager.instance.inrange;
		for(int i = x-range; i <= x+range; i++){
			for(int j = y-range; j <= y+range; j++){
				if(i >= 0 && j >= 0 && i < inrange.GetLength(0) && j < inrange.GetLength(1)){
					inrange[i,j,depth] = true;
				}
			}
		}

		reload--;
		if(reload > 0){
			return;
		}

		foreach(Actor a in MinionManager.instance.actors){
			if(a.isEnemy && a.health > 0 && a.depth == depth && Mathf.Abs(a.x-x) <= range && Mathf.Abs(a.y-y) <= range){
				a.inflictDamage(1);
				reload = 5;
				if(depth == LevelGen.instance.currentDepth){
					EffectManager.instance.drawShot(x, y, a.x, a.y);
					audio.PlayOneShot(SoundLibrary.instance.randomShot());
				}
				return;
			}
		}
	}
}
