/*
 * Stores a shader name, "Standard" by default; it has no behaviour of its own.
 */
using System;
using UnityEngine;


public class ShaderCompat : MonoBehaviour
{
    
     public String m_shaderName = "Standard";
}
