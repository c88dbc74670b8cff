/*
 * Static helpers that load prefabs from Resources and instantiate them into the scene hierarchy.
 * The Load methods prefix the name with a folder (UI, Scene or Car), and log and return null when
 * nothing is found. The Create methods log and return null for a null prefab; otherwise they clone
 * it, give the clone the prefab's name and parent it. UI clones go under the object tagged
 * UIParent or under a given parent, and scene clones go under a MyScene root.
 */
using UnityEngine;

public class GameObjectTool : MonoBehaviour 
{
    //加载ui
    public static GameObject LoadUIPrefab(string name)
    {
        // The "as GameObject" cast also yields null when the asset exists but is not a GameObject,
        // so that case takes the same error path.
        GameObject prefabsGo = Resources.Load("UI/" + name) as GameObject;
        if (null == prefabsGo)
        {
            Debug.LogError("you prefab name of " + name + "is not load!");
            return null;
        }
        return prefabsGo;
    }

    public static GameObject CreateUIObject(GameObject target)
    {
        if (null == target)
        {
            Debug.LogError("you instantiate target is null!");
            return null;
        }
        // An object tagged UIParent must exist in the scene; without one this line throws before
        // anything is created.
        Transform p = GameObject.FindGameObjectWithTag("UIParent").transform;
        GameObject resultGo = Instantiate(target) as GameObject;
        // Copying the name drops the suffix Unity adds to clones, so lookups by the prefab name
        // still match.
        resultGo.name = target.name;
        resultGo.transform.parent = p;
        // Assigning parent keeps the world position, so local position and scale are reset
        // afterwards to place the clone at the parent's origin at unit scale.
        resultGo.transform.localPosition = Vector3.zero;
        resultGo.transform.localScale = Vector3.one;
        return resultGo;
    }

    public static GameObject CreateUIObject(GameObject target, Vector3 pos)
    {
        if (null == target)
        {
            Debug.LogError("you instantiate target is null!");
            return null;
        }
        Transform p = GameObject.FindGameObjectWithTag("UIParent").transform;
        GameObject resultGo = Instantiate(target) as GameObject;
        resultGo.name = target.name;
        resultGo.transform.parent = p;
        resultGo.transform.localPosition = pos;
        resultGo.transform.localScale = Vector3.one;
        return resultGo;
    }

    public static GameObject CreateUIObject(GameObject target,Transform uiparent)
    {
        if (null == target)
        {
            Debug.LogError("you instantiate target is null!");
            return null;
        }
        
        GameObject resultGo = Instantiate(target) as GameObject;
        resultGo.name = target.name;
        resultGo.transform.parent = uiparent;
        resultGo.transform.localPosition = Vector3.zero;
        resultGo.transform.localScale = Vector3.one;
        return resultGo;
    }

    public static GameObject CreateUIObject(GameObject target, Transform uiparent, Vector3 pos)
    {
        if (null == target)
        {
            Debug.LogError("you instantiate target is null!");
            return null;
        }

        GameObject resultGo = Instantiate(target) as GameObject;
        resultGo.name = target.name;
        resultGo.transform.parent = uiparent;
        resultGo.transform.localPosition = pos;
        resultGo.transform.localScale = Vector3.one;
        return resultGo;
    }


    //加载场景对象
    public static GameObject LoadScenePrefab(string name)
    {
        GameObject prefabsGo = Resources.Load("Scene/" + name) as GameObject;
        if (null == prefabsGo)
        {
            Debug.LogError("you prefab name of  " + name + "is not load!");
            return null;
        }
        return prefabsGo;
    }

    public static GameObject CreateObject(GameObject target)
    {
        if (null == target)
        {
            Debug.LogError("you instantiate target is null!");
            return null;
        }
        // 如果不存在，创建根节点（放在这个节点下）
        GameObject SceneGameObject = GameObject.Find("MyScene");
        // The MyScene root is created on first use and found by name afterwards, so all scene
        // objects share one parent.
        if (null == SceneGameObject)
        {
            SceneGameObject = new GameObject("MyScene");
        }
        // Spawned at the world origin with no rotation. Reparenting keeps that world pose, and
        // neither position nor scale is reset here.
        GameObject resultGo = Instantiate(target, Vector3.zero, Quaternion.identity) as GameObject;
        resultGo.name = target.name;
        resultGo.transform.parent = SceneGameObject.transform;
        return resultGo;
    }

    // 加载车辆对象
    public static GameObject LoadCarPrefab(string name)
    {
        GameObject prefabsGo = Resources.Load("Car/" + name) as GameObject;
        if (null == prefabsGo)
        {
            Debug.LogError("you prefab name of  " + name + "is not load!");
            return null;
        }
        return prefabsGo;
    }

    
	
}
