using UnityEngine;

/// <summary>
/// The match stake: shows the coins at stake and, from each time it is enabled, moves a coin from each
/// player to itself over the given seconds of game time.
/// </summary>
public class CoinEffect : MonoBehaviour
{
	public UILabel labelCoins;
	public Transform coinA;
	public Transform coinB;
	private Transform from;
	private Transform to;
	private float seconds;
	private float time;

	/// <summary>The flags are the caller's display options; this effect always shows the stake and both coins.</summary>
	public void Init(bool win, int coins, float seconds, bool showCoins, Transform from, Transform to, bool moveA, bool moveB)
	{
		this.from = from;
		this.to = to;
		this.seconds = seconds;
		labelCoins.text = "" + coins;
	}

	void OnEnable()
	{
		time = 0;
	}

	void Update()
	{
		if (from == null)
		{
			return;
		}
		time += Time.deltaTime;
		float ratio = Mathf.Clamp01(time / seconds);
		coinA.position = MathUtil.LerpX(from.position, transform.position, ratio);
		coinB.position = MathUtil.LerpX(to.position, transform.position, ratio);
	}
}
