using UnityEngine;
using System.Collections.Generic;

public class ObjectPoolManager : MonoBehaviour {
		
	public static volatile ObjectPoolManager instance;
	
	//store all the pools in the game
	
	//the key is the tag -- we don't want to use the name so we can mult clones of the same prefab in a pool
	public Dictionary < string , ObjectPool > ObjectPoolsList = new Dictionary< string , ObjectPool >();

	void Awake(){
		// The last manager to wake becomes the shared instance.
		instance = this;
	} //end Awake()



	//if an object pool with the same tag already exists, the saved pool will be the initialized amounts that were sent over
	//otherwise, the object pool is created and initialized
	//Creates or Updates the pool to the new initial values set 
	public bool CreatePool(GameObject poolObject, int initialPoolSize, int maxPoolSize, Transform parent){

		// Pools are keyed by tag, so a different prefab with the same tag lands in the existing
		// pool. On that path maxPoolSize and parent are not used.
		if (ObjectPoolsList.ContainsKey (poolObject.tag)) {
			//get that pool that was already saved
			ObjectPool currentPool = ObjectPoolsList[poolObject.tag];

			//it was saved, so update the values
			currentPool.InitPool(initialPoolSize);

			//return indicating wether or not the pool was updated
			return currentPool.AlteredPool;

		} else {

			//create the pool, because it didn't exist before
			ObjectPool newObjectPool = new ObjectPool (poolObject, initialPoolSize, maxPoolSize, parent);
		
			//add the pool object to the list, the tag is the key to the dictionary
			ObjectPoolsList.Add(poolObject.tag, newObjectPool);

			//return indicating a new pool was made
			return true;
		}
	} //end CreatePool()


	//returns a list of all the pooled objects that belongs to the passed in pooled object tag
	public List<GameObject> GetPooledObjectsList(string pooledObjectTag){
		// Indexing by an unknown tag throws KeyNotFoundException. Only the Deactivate methods
		// check for the key first.
		ObjectPool thePool = ObjectPoolsList [pooledObjectTag];
		return thePool.GetPooledObjectsList ();
	}


	//returns an inactive object in specified pool
	public GameObject GetInactiveObject(string pooledObjectTag){

		ObjectPool thePool = ObjectPoolsList[pooledObjectTag];
		return thePool.GetInactiveObject();

	} //end GetInactiveObject


	public GameObject GetActiveObject(string pooledObjectTag){
		ObjectPool thePool = ObjectPoolsList[pooledObjectTag];
		GameObject obj = thePool.GetInactiveObject ();
		// Activating through the pool also adds the object to the active list. Null here means the
		// pool is at its maximum and everything is in use.
		if (obj != null) {
			SetActive (pooledObjectTag, obj);
		}
		return obj;
	}
	//find the Object Pool and return the list of Active Pooled Objects
	public List<GameObject> GetListActivePooledObjects(string pooledObjectTag){
		ObjectPool thePool = ObjectPoolsList[pooledObjectTag];
		return thePool.GetActivePooledList ();
	} //end GetListActivePooledObjects()
	
	//activate an object that's in the pool
	public void SetActive(string pooledObjectTag, GameObject objectToActivate){
		
		//get the object pool
		ObjectPool thePool = ObjectPoolsList[pooledObjectTag];
		
		//activate it
		thePool.ActivatePooledObject(objectToActivate);
		
	} //end SetActive()
	
	/// <summary>
	/// Unknown tags are ignored here instead of throwing.
	/// </summary>
	public void DeactivatePooledObject(string pooledObjectTag, GameObject pooledObjectToDeactivate){

		//make sure it exists
		if (ObjectPoolsList.ContainsKey (pooledObjectTag)) {
			
			//get the object pool
			ObjectPool thePool = ObjectPoolsList [pooledObjectTag];
			
			//deactivate it
			thePool.DeactivatePooledObject (pooledObjectToDeactivate);
		} 
		
	} //end DeactivatePooledObject()
	
	public void DeactivateAllPooledObjects(string pooledObjectTag){
		
		//make sure it exists
		if (ObjectPoolsList.ContainsKey (pooledObjectTag)) {
		
			//get the object pool
			ObjectPool thePool = ObjectPoolsList[pooledObjectTag];
			
			//deactivate it
			thePool.DeactivateAllPooledObjects ();
		}
		
	} //end DeactivateAllPooledObjects()

	/// <summary>
	/// Turns off every object in every pool and empties each pool's active list.
	/// </summary>
	public void DeactivateAllPooledObjects(){

		//loop through all the pools
		foreach (ObjectPool thePool in ObjectPoolsList.Values){

			//tell the pools to shut off all their game objects
			thePool.DeactivateAllPooledObjects ();
		}
	} //end DeactivateAllPooledObjects()

	public void ActivateAllPooledObjects(){
		
		//loop through all the pools
		foreach (ObjectPool thePool in ObjectPoolsList.Values){
			
			//tell the pools to turn on all their game objects
			thePool.ActivateAllPooledObjects ();
		}
	} //end ActivateAllPooledObjects()
	
	//returns true if all the pooled objects are active
	public bool AllPooledObjectsActive(string pooledObjectTag){
		
		//find the pool
		ObjectPool thePool = ObjectPoolsList[pooledObjectTag];

		//get the count of the active vs. total list
		int activeListCount = thePool.GetActivePooledList ().Count;
		int pooledListCount = thePool.GetPooledObjectsList ().Count;

		//return true if all are active
		bool pooledObjectsAreFull = false;
		// Equal counts only hold if every object was activated through the pool. An empty pool
		// also counts as full, since 0 equals 0.
		if (activeListCount == pooledListCount) {
			pooledObjectsAreFull = true;
		}

		return pooledObjectsAreFull;

	} //end AllPooledObjectsActive()

} //end ObjectPoolManager
