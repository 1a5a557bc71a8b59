/*
 * Simulates changing sale prices for the monster types in MonsterAttrs. Each type has a base price
 * and a multiplier kept between 0.5 and 2, and its price is the floor of their product. Every
 * autoVarInterval seconds of unscaled time, random swaps move a small amount of multiplier between
 * two types of the same rarity. Every tenth frame, a fall in a type's quantity lowers its
 * multiplier and raises others'. load must run before Update because it creates the arrays, and
 * the multipliers persist through SecurePrefs.
 */
using UnityEngine;
using System;

public class StockManager : SaveLoad {

	public float sellVarFactor = 0.01f;
	public float autoVarInterval = 1;
	public int autoVarSwaps = 10;
	public float autoVarFactor = 0.01f;
	private float[] startValue;
	private float[] multValue;
	private int[] lastQuantity;
	private static int delay = 10;
	private int delayIteration;
	private bool change;
	private float t;

	private bool loaded;

	public override void Update () {
		base.Update ();
        if (MultiplayerSocial.instance.isView())
        {
            return;
        }
		t += Time.unscaledDeltaTime;
		if (t > autoVarInterval) {
			updateValues ();
			t = 0;
		}
		// Runs on the first frame and on every tenth frame after it. lastQuantity starts at -1
		// from load, so the first pass only records quantities and changes no prices.
		if (delayIteration++ % delay == 0) {
			for (int i = 0; i < MonsterAttrs.attrs.monstersAttrs.Length; i++) {
				if (!MonsterAttrs.attrs.monstersAttrs [i].fixedPrice && MonsterAttrs.attrs.monstersAttrs [i].quantity < lastQuantity [i]) {
					for (int k = 0; k < 3; k++) {
						// Each of the three swaps moves a third of the drop's base value, scaled
						// by sellVarFactor. For example, 2 sold of a type worth 100 gives
						// 2*100*0.33 = 66, and 66*0.01 = 0.66 of multiplier, before getVar limits
						// it. Up to 25 redraws look for a different, known, non-fixed type of the
						// same rarity, and the swap is skipped if none is found.
						float var = (lastQuantity [i] - MonsterAttrs.attrs.monstersAttrs [i].quantity) * startValue [i] * 0.33f;
						int j = UnityEngine.Random.Range (0, MonsterAttrs.attrs.monstersAttrs.Length);
						int count = 0;
						while (j == i || !MonsterAttrs.attrs.monstersAttrs [j].know || MonsterAttrs.attrs.monstersAttrs [j].fixedPrice || MonsterAttrs.attrs.monstersAttrs [j].rarity != MonsterAttrs.attrs.monstersAttrs [i].rarity) {
							if (count++ >= 25) {
								break;
							}
							j = UnityEngine.Random.Range (0, MonsterAttrs.attrs.monstersAttrs.Length);
						}
						if (count < 25) {
							var = getVar (j, i, var * sellVarFactor);
							multValue [i] -= var;
							multValue [j] += var;
							change = true;
						}
					}
				}
				lastQuantity [i] = MonsterAttrs.attrs.monstersAttrs [i].quantity;
			}
			// Prices are rewritten only after at least one swap. The clamp keeps every multiplier
			// within 0.5 to 2 even when both of getVar's limits apply at once.
			if (change) {
				float mw = 0;
				for (int i = 0; i < MonsterAttrs.attrs.monstersAttrs.Length; i++) {
					multValue [i] = Mathf.Clamp (multValue [i], 0.5f, 2f);
					mw += multValue [i];
					MonsterAttrs.attrs.monstersAttrs [i].value = Mathf.FloorToInt (startValue [i] * multValue [i]);
				}
				print ("Monster value weight: " + (mw / MonsterAttrs.attrs.monstersAttrs.Length));
			}
			change = false;
		}
	}

	void updateValues() {
		for (int k = 0; k < autoVarSwaps; k++) {
			float var = autoVarFactor;
			int i = UnityEngine.Random.Range (0, MonsterAttrs.attrs.monstersAttrs.Length);
			while(MonsterAttrs.attrs.monstersAttrs [i].fixedPrice) {
				i = UnityEngine.Random.Range (0, MonsterAttrs.attrs.monstersAttrs.Length);
			}
			int j = UnityEngine.Random.Range (0, MonsterAttrs.attrs.monstersAttrs.Length);
			int count = 0;
			while(j == i || MonsterAttrs.attrs.monstersAttrs [j].fixedPrice || MonsterAttrs.attrs.monstersAttrs [j].rarity != MonsterAttrs.attrs.monstersAttrs [i].rarity) {
				if (count++ >= 25) {
					break;
				}
				j = UnityEngine.Random.Range (0, MonsterAttrs.attrs.monstersAttrs.Length);
			}
			if (count < 25) {
				var = getVar (j, i, var);
				multValue [i] -= var;
				multValue [j] += var;
				change = true;
			}
		}
	}

	/// <summary>
	/// Callers pass the receiver first and the giver second. The amount is cut so the receiver ends
	/// at most 2 and the giver at least 0.5. For example, a receiver at 1.995 given 0.01 gets
	/// 0.005.
	/// </summary>
	float getVar(int i, int j, float var) {
		if (multValue [i] + var > 2f) {
			var = 2f - multValue [i];
		}
		if (multValue [j] - var < 0.5f) {
			var = multValue [j] - 0.5f;
		}
		return var;
	}

	/// <summary>
	/// Does nothing until load has built the multipliers, so a save before that writes nothing.
	/// </summary>
	public override void save() {
		if (!loaded) {
			return;
		}
		for (int i = 0; i < MonsterAttrs.attrs.monstersAttrs.Length; i++) {
			SecurePrefs.instance.set (("MF" + i), multValue[i]);
		}
	}

	public override void load() {
		multValue = new float[MonsterAttrs.attrs.monstersAttrs.Length];
		startValue = new float[MonsterAttrs.attrs.monstersAttrs.Length];
		lastQuantity = new int[MonsterAttrs.attrs.monstersAttrs.Length];
		for (int i = 0; i < MonsterAttrs.attrs.monstersAttrs.Length; i++) {
			multValue[i] = SecurePrefs.instance.getFloat (("MF" + i), 1f);
		}
		for (int i = 0; i < MonsterAttrs.attrs.monstersAttrs.Length; i++) {
			MonsterValues mv = MonsterAttrs.attrs.monstersAttrs[i];
			// The base price is the rarity's value plus the type's own startValue, and rarity
			// counts from 1. With no stored value the multiplier is 1, so the price starts at the
			// floor of the base.
			startValue[i] = MonsterAttrs.attrs.monsterRarityAttrs [mv.rarity - 1].value + mv.startValue;
			lastQuantity [i] = -1;
			MonsterAttrs.attrs.monstersAttrs[i].value = Mathf.FloorToInt(startValue[i] * multValue [i]);
		}
		// Makes the next check pass in Update clamp the loaded multipliers and rewrite the prices.
		change = true;
		loaded = true;
	}
}
