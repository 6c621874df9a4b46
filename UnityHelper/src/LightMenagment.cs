/*
 * On Start, makes this object's light affect only layer 8 and the object named "Directional light"
 * affect every layer but 8. The layer bitmasks come from the nested helper class.
 */
using UnityEngine;

public class LightMenagment : MonoBehaviour {

    void Start()
    {
        gameObject.GetComponent<Light>().cullingMask = LayerMaskHelper.OnlyIncluding(8);

        GameObject.Find("Directional light").GetComponent<Light>().cullingMask = LayerMaskHelper.EverythingBut(8);
    }


    public class LayerMaskHelper
    {
        public static int OnlyIncluding(params int[] layers)
{
	return MakeMask(layers);
}

		public static int EverythingBut(params int[] layers)
{
	// Inverting the mask sets every bit except the listed layers.
	return ~ MakeMask(layers);
}

		public static bool ContainsLayer(LayerMask layerMask, int layer)
{
	return (layerMask.value & (1 << layer)) != 0;
}

		static int MakeMask(params int[] layers)
{
	int mask = 0;
	foreach (int i in layers) {
		// Each layer sets one bit: layers 8 and 9 give 256 | 512 = 768.
		mask |= 1 << i;
	}
	return mask;
}

}

}
