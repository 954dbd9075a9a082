using UnityEngine;

//Extra Utilities not native to Unity
public class ObjectUtilities : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}


    /// <summary>
    /// Depth-first search by exact name that checks obj itself before its children. Returns the
    /// first match in child order, or null if nothing matches. Every visited object is logged.
    /// </summary>
    public static GameObject FindChildTransformByObjectName(GameObject obj, string objName)
    {
        GameObject result = null;

        Debug.Log("Passed name: " + objName + ", Curr Obj Name: " + obj.name);
        //if we've found the gameobject, return
        if (obj.name.Equals(objName))
        {
            return obj;
        }
    
        //Otherwise continue the search
        int childCount = obj.transform.childCount;
       
        for (int i = 0; i < childCount; i++)
        {
            GameObject child = obj.transform.GetChild(i).gameObject;
   
            result = FindChildTransformByObjectName(child, objName);
            if(result != null) {
                break;
            }
        }

        return result;
    }
		
	
	// Update is called once per frame
	void Update () {
		
	}

   
}
