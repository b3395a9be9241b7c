/*
 * Reads the game's tables through Informations after a fresh Play: one planet row's fields, the
 * planets and fleets of the scenario's factions, and how the unit weapon loader behaves when a row
 * loses an attribute. The weapon test rewrites the copy of the XML table under the test output's
 * Resources folder. It then resets both Engine and Informations so that the next lookup loads the
 * edited file.
 */
using System;
using System.IO;
using System.Xml;
using UnityEngine;
using Xunit;

public class DataTests
{
	[Fact]
	public void PlanetRowIsReadBackByIdWithItsFields()
	{
		new Play("StartGame");
		Planet planet = Informations.Instance.GetPlanet(1);
		Assert.Equal(new Point(6, 4), planet.point);
		// For this row the minimap point is twice the map point: (6, 4) gives (12, 8).
		Assert.Equal(new Point(12, 8), planet.MiniMapPoint);
		Assert.Equal(new[] { 200, 500, 100, 300 }, new[] { planet.trade, planet.tradeMax, planet.defence, planet.defenceMax });
		Assert.Equal(new[] { 1, 1, 0, 0, 0 }, planet.forts);
		Assert.Equal(60, planet.loyalty);
	}

	[Fact]
	public void RowMissingAnAttributeStopsTheLoadAndKeepsTheRowsBefore()
	{
		string path = Path.Combine(AppContext.BaseDirectory, "Resources", "unitWeaponData.xml");
		string original = File.ReadAllText(path);
		DateTime written = File.GetLastWriteTimeUtc(path);
		XmlDocument doc = new XmlDocument();
		doc.LoadXml(original.Trim());
		XmlNodeList rows = doc.DocumentElement.SelectSingleNode("MenuName").ChildNodes;
		((XmlElement)rows[1]).SetAttribute("Damage", "999");
		((XmlElement)rows[2]).RemoveAttribute("Damage");
		try
		{
			doc.Save(path);
			// An old time lets the next build copy the real table back if this run is cut short.
			File.SetLastWriteTimeUtc(path, DateTime.UnixEpoch);
			Engine.Reset();
			Informations.Reset();
			// The first lookup starts the load and hits the row that lost Damage, which throws.
			// Later lookups see what was read before that row: id 2 carries the 999 set on
			// rows[1], while ids 3 and 4 were never read and give null.
			Assert.Throws<FormatException>(() => Informations.Instance.GetUnitWeapon(1));
			Assert.Equal(999, Informations.Instance.GetUnitWeapon(2).damage);
			Assert.Null(Informations.Instance.GetUnitWeapon(3));
			Assert.Null(Informations.Instance.GetUnitWeapon(4));
		}
		finally
		{
			// The finally block runs even when an assert throws, so later tests get back the real
			// table text, its old write time and fresh singletons.
			File.WriteAllText(path, original);
			File.SetLastWriteTimeUtc(path, written);
			Engine.Reset();
			Informations.Reset();
		}
	}

	[Fact]
	public void ScenarioOneGivesEachSelectableFactionPlanetsAndFleets()
	{
		new Play("StartGame");
		// Each planet a faction lists must name that faction back as its owner.
		for (int id = 2; id <= 15; id++)
		{
			Faction faction = Informations.Instance.GetFaction(id);
			Assert.NotEmpty(faction.planets);
			Assert.All(faction.planets, p => Assert.Equal(id, Informations.Instance.GetPlanet(p).faction));
			Assert.NotEmpty(faction.fleets);
			// The flagship and at least one unit from the scenario's fleet list.
			Assert.All(faction.fleets, f => Assert.True(f.units.Count > 1));
		}
	}
}
