/*
 * Serializable records for collection entries, each holding only integer ids. For commanders, name
 * and need are resolved through LanguageCollect.GetMenuName.
 */
using UnityEngine.UI;

[System.Serializable]
public class CollectionCommander
{
    public int id;
    public int name;
    public int need;
    public CollectionCommander()
    {
        id = 0;
        name = 1;
        need = 1;
    }
}
[System.Serializable]
public class CollectionEvent
{
    public int id;
    public int name;
    public int type;
    public int need;
    public int info;
    public CollectionEvent()
    {
        id = 0;
        name = 1;
        type = 0;
        need = 1;
        info = 1;
    }
}
[System.Serializable]
public class CollectionUnit
{
    public int id;
    public int name;
    public int need;
    public CollectionUnit()
    {
        id = 0;
        name = 1;
        need = 1;
    }
}
