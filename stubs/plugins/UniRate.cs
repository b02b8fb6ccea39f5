// Stand-in for the UniRate rating-prompt plug-in, written from the game's call: the prompt is
// logged, not shown.
using UnityEngine;

public class UniRate
{
	public static UniRate Instance { get; } = new UniRate();

	public void PromptIfNetworkAvailable() => Debug.Log("UniRate: rate prompt shown");
}
