/*
 * Pools GameObjects by tag behind a static instance that persists across scenes. Awake merges the
 * common and per-level prefab lists and pre-instantiates amountToPool inactive copies of each.
 * Lookups return an inactive pooled object with the tag. If none is free, they create one more
 * from the first prefab with that tag.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class ObjectPooler : MonoBehaviour {
  //---
  public static ObjectPooler instance;
  [Header("Common")]
  public List<ObjectPoolItem> itemsCommon;
  [Header("Level-1")]
  public List<ObjectPoolItem> itemsForL1; 
  [Header("Level-2")]
  public List<ObjectPoolItem> itemsForL2; 
  [Header("Level-3")]
  public List<ObjectPoolItem> itemsForL3; 
  [Header("Level-4")]
  public List<ObjectPoolItem> itemsForL4; 
  private List<GameObject> pooledObjects;
  public List<ObjectPoolItem> itemsToPool;

  void Awake() {
    // The first ObjectPooler becomes the instance, and any later one destroys its own GameObject.
    if (!instance) {
      instance = this;
    }
    else {
      Destroy(gameObject);
    }
    DontDestroyOnLoad(gameObject);
    // These lists are appended to itemsToPool, which may already hold entries set in the
    // inspector.
    itemsToPool.AddRange(itemsCommon);
    itemsToPool.AddRange(itemsForL1);
    itemsToPool.AddRange(itemsForL2);
    itemsToPool.AddRange(itemsForL3);
    itemsToPool.AddRange(itemsForL4);
    pooledObjects = new List<GameObject>();
    foreach (ObjectPoolItem item in itemsToPool) {
      for (int i = 0; i < item.amountToPool; i++) {
        GameObject gameObj = Instantiate(item.objectToPool);
        gameObj.SetActive(false);
        pooledObjects.Add(gameObj);
      }
    }
  }
  //--
  public GameObject GetPooledObjectModified(string tag,Vector3 newPosition,Vector3 newRotation) {
    GameObject obj = GetPooledObjectSimple(tag);
    if (obj != null) {
      obj.transform.position = newPosition;
      obj.transform.rotation = Quaternion.Euler(newRotation);
      // Only this variant activates the object; GetPooledObjectSimple returns it still inactive.
      obj.SetActive(true);
    }
    return obj;
  }
  //==
  public GameObject GetPooledObjectSimple(string tag) {
    //---
    for (int i = 0; i < pooledObjects.Count; i++) {
      // Null entries are skipped, so objects destroyed elsewhere are ignored.
      if (pooledObjects[i] != null && !pooledObjects[i].activeInHierarchy && pooledObjects[i].CompareTag(tag)) {
        return pooledObjects[i];
      }
    }
    // The pool grows by one instance of the first prefab whose tag matches.
    foreach (ObjectPoolItem item in itemsToPool) {
      if (item.objectToPool.tag == tag) {
        GameObject gameObj = Instantiate(item.objectToPool);
        gameObj.SetActive(false);
        pooledObjects.Add(gameObj);
        return gameObj;
      }
    }
    // Returns null when no prefab carries the tag, and GetPooledObjectModified then does nothing.
    return null;
  }
  //===============================================
  [Serializable]
  public class ObjectPoolItem {
    public int amountToPool;
    public GameObject objectToPool;
  }
}
