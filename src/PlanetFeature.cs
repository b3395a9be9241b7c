/*
 * Plain record for a planet feature: an id plus name and info values.
 */
using UnityEngine;

public class PlanetFeature
{
    public int id;
    public int name;
    public int info;
}
