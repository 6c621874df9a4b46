using System;

/// <summary>
/// An item that can be placed in the scene, as held by DataHolder.
/// </summary>
[Serializable]
public class PlaceableItem
{
}
