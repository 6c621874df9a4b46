/*
 * Component that holds a reference to a PlaceableItem on its GameObject.
 */
using UnityEngine;

public class DataHolder : MonoBehaviour
{

    public PlaceableItem m_object;


}
