using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Using for record the strategy map tile content.
/// </summary>
public class StrategyPoint
{
	/// <summary>
	/// The planet.
	/// </summary>
	public Planet planet;

	/// <summary>
	/// The fleet.
	/// </summary>
	public Fleet fleet;

	/// <summary>
	/// A new tile starts empty, with neither a planet nor a fleet.
	/// </summary>
	public StrategyPoint()
	{
		planet = null;
		fleet = null;
	}
}
