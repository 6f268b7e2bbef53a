/*
 * A trap on a cell. When an enemy steps onto the cell, MinionManager triggers it: it hurts the
 * enemies there and wears down by one.
 */
using UnityEngine;

public class spiketrap : Actor {

	public override void Hide(){
		renderer.enabled = false;
	}

	public override void Show(){
		renderer.enabled = true;
	}

	public override void trigger(){
		MinionManager.instance.inflictDamage(currentTile, 2, false, true);
		health--;

		if(depth == LevelGen.instance.currentDepth){
			audio.PlayOneShot(SoundLibrary.instance.randomSpike());
		}
	}
}
