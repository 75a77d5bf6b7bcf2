/*
 * Keeps reusable instances of m_SourceObject as inactive children. Initialise creates a given
 * number up front. GetPooledObject activates and returns the first inactive child still parented
 * here; if there is none, it creates a new one when m_bWillGrow is set and returns null otherwise.
 * An object becomes available again once it is inactive and parented under the pooler.
 */
using System.Collections.Generic;
using UnityEngine;

public class cObjectPooler : MonoBehaviour {

    public Object m_SourceObject;
    private GameObject temp_object;
    
    public List<GameObject> m_PooledObjects = new List<GameObject>();

    public bool m_bWillGrow = true;

    public void Initialise(int objectsAmount)
    {
        for(int i = 0; i < objectsAmount; i++)
        {
            CreateObject();
        }
    }

    public GameObject GetPooledObject()
    {
        for (int i = 0; i < m_PooledObjects.Count; i++)
        {
            
            {
                // An inactive object that has been re-parented elsewhere is skipped, so only
                // objects directly under the pooler count as free.
                if (!m_PooledObjects[i].activeInHierarchy && m_PooledObjects[i].transform.parent.GetInstanceID() == transform.GetInstanceID())
                {
                    m_PooledObjects[i].SetActive(true);
                    return m_PooledObjects[i];
                }

            }
        }

        if(m_bWillGrow)
            return CreateObject();
        
        return null;
    }

    GameObject CreateObject()
    {
        // The as-cast yields null unless m_SourceObject instantiates to a GameObject.
        temp_object = Instantiate(m_SourceObject) as GameObject;
        temp_object.transform.parent = transform;
        temp_object.SetActive(false);
        m_PooledObjects.Add(temp_object);
        return temp_object;
    }
}
