/*
 * Fashion goods entry with level, time limit, display assets and limitDateTime, where
 * startCountDown starts true.
 */
using System;

public class GFashionItem : GoodItemBase
{
	public int level;

	public byte prof;

	public int timeLimitByMin;

	public string effect3D;

	public string chartlet;

	public int combatEffect;

	public DateTime limitDateTime;

	public bool startCountDown = true;
}
