/*
 * At Start, moves the children of its assigned canvases under the scene object tagged
 * "MainCanvas", then keeps that moved UI in step with itself. Active moved children are hidden
 * when this object is disabled and shown again on enable, and all of them are destroyed along with
 * it. Child MeshRenderers named "placeholder" render only while m_isAdminMode is true, checked
 * each frame.
 */
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.UI;

public class QuaveRiaGameObject : MonoBehaviour
{
    public bool m_appearOnStart = true;
    public bool m_isCameraFacing = false;
    public bool m_allowRotation = true;
    public bool m_isAdminMode = false;
    public Canvas[] m_canvas;

    /// <summary>
    /// The moved children no longer sit under this object, so this list is how it tracks them.
    /// </summary>
    List<Transform> childToDestroy;
    /// <summary>
    /// Filled on disable with the children active at that moment, so enable restores only those.
    /// </summary>
    List<GameObject> childToRestore;
   List<MeshRenderer> placeHolders;
    

    void Start()
    {
        //Override canvas to the camera
        if (m_canvas != null && m_canvas.Length > 0)
        {
            childToDestroy = new List<Transform>();
            GameObject target = GameObject.FindGameObjectWithTag("MainCanvas");
            foreach (Canvas c in m_canvas)
            {   
                // Collects first and re-parents afterwards, because re-parenting while enumerating
                // c.transform would change the list being enumerated.
                foreach (Transform child in c.transform)
                {
                    childToDestroy.Add(child);  
                    Debug.Log("QuaveRiaGameObject : change canvas parent " + child.name); 
                }

                foreach (Transform child in childToDestroy)
                {
                    // With worldPositionStays false, each child keeps its local layout values
                    // relative to the new parent.
                    child.transform.SetParent(target.transform, false);
                   
                }
                
            }

        }

        // Matches the exact name "placeholder" and is collected once, so placeholders added later
        // are not included.
        placeHolders = GetComponentsInChildren<MeshRenderer>().Where(c => c.name == "placeholder").ToList();
    }

    void OnDisable()
    {
        if(childToDestroy != null && childToDestroy.Any(c=> c.gameObject.activeInHierarchy))
        { 
            childToRestore = new List<GameObject>();

            foreach(Transform c in childToDestroy.Where(c => c.gameObject.activeInHierarchy) )
            {
                c.gameObject.SetActive(false);
                 childToRestore.Add(c.gameObject);  
            }
        }
    }

    void OnEnable()
    {
        // OnEnable runs before Start, so on first activation both lists are null and nothing
        // happens.
        if(childToRestore != null && childToRestore.Any())
        {
            foreach(GameObject c in childToRestore)
            {
                c.SetActive(true);
                
            }
        }
    }

    void OnDestroy()
    {
        Debug.Log("QuaveRiaGameObject : Destroying");
        if (childToDestroy != null && childToDestroy.Any())
        {
            foreach (Transform c in childToDestroy)
            {
                // The moved UI lives outside this hierarchy, so it has to be destroyed explicitly.
                Destroy(c.gameObject);
            }
        }
    }

    void Update()
    {
        foreach(MeshRenderer c in placeHolders)
        {
            c.enabled = m_isAdminMode;
        }
      
    }
}
