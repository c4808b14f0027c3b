using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ObjectPool {

	/// <summary>
	/// Shrinking needs the requested size to be more than 7 below the current size. With a size of
	/// 20, a request of 12 (difference 8) shrinks by 8, and a request of 13 changes nothing.
	/// </summary>
	const int SHRINK_DIFFERENCE = 7;

	private GameObject pooledObject;
	private int initialPoolSize;
	private int maxPoolSize;

	private Transform parentTrans;

	//list all the pooled objects for the object that we want to pool
	private List<GameObject> pooledObjects = new List<GameObject>();

	//list the objects that are currently active in the pool
	private List<GameObject> activePooledList = new List<GameObject> ();

	//an empty constructor. we don't want to use this to create an object pool
	public ObjectPool () {

	} //end ObjectPool() constructor

	// Object pool constructor method. Use this to create the object pool
	public ObjectPool (GameObject objectToPool, int initialPoolSize, int maxPoolSize, Transform parent) {
		parentTrans = parent;
		pooledObject = objectToPool;
		this.maxPoolSize = maxPoolSize;
		InitPool (initialPoolSize);
	} //end ObjectPool() overloaded constructor

	public bool AlteredPool {
		get;	set;
	}
	
	public void InitPool (int newInitialPoolSize){

		// AlteredPool reflects only the most recent InitPool call.
		AlteredPool = false;

		if (ShouldGrow (newInitialPoolSize)) {
			// initialPoolSize starts at 0, so the first call from the constructor creates the full
			// requested amount. A request of 10 makes 10 objects.
			int amountToGrow = newInitialPoolSize - initialPoolSize;
			GrowPool (amountToGrow);

			AlteredPool = true;
		}
		else if (ShouldShrink(newInitialPoolSize)){
			int amountToShrink = initialPoolSize - newInitialPoolSize;
			ShrinkPool (amountToShrink);
			AlteredPool = true;
		}

	} //end InitPool()


	//Create an amount of new gameobjects
	private void GrowPool(int numToGrowBy){

		for (int g = 0; g < numToGrowBy; g++) {
			AddGameObjectToPool ();
		}
		
	} //end GrowPool()
	
	/// <summary>
	/// Every object added here counts toward initialPoolSize. Objects created on demand in
	/// GetInactiveObject therefore also raise the size that later InitPool calls compare against.
	/// </summary>
	private GameObject AddGameObjectToPool() {

		//create the new game object
		GameObject newGameObj = GameObject.Instantiate(pooledObject);
		// New objects start inactive so they are free to be handed out until activated.
		newGameObj.SetActive (false);

		//add it to the list
		pooledObjects.Add (newGameObj);

		//move it to the parent - hierarchy organization
		newGameObj.transform.SetParent (parentTrans);

		//increment the initialSize
		initialPoolSize = initialPoolSize + 1;

		//return it
		return newGameObj;

	} //end AddGameObjectToPool()

	private void ShrinkPool(int numToShrinkBy){
		
		// Removes and destroys inactive spares first; only when none is left does it walk from
		// index numToShrinkBy - 1 down to 0, taking objects from the front of the list.
		for (int s = numToShrinkBy - 1; s > -1; s--) {

			//get the pooledObject
			GameObject pooledObj = pooledObjects.Find(x => !x.activeSelf);
			if (pooledObj == null) {
				pooledObj = pooledObjects[s];
			}

			//remove it form the list
			pooledObjects.Remove(pooledObj);

			//take it out of the active list, if it's there.
			DeactivatePooledObject(pooledObj);

			//destroy it.
			GameObject.Destroy(pooledObj);

		}

		//subtract the amount that we shrank by to make the initial pool size smaller
		initialPoolSize = initialPoolSize - numToShrinkBy;

	}

	//return an object That's not being used in the pool
	public GameObject GetInactiveObject() {

		//search for an object that's not being used and return it
		for (int s = 0; s < pooledObjects.Count; s++) {
			// Free objects are found by activeSelf, not by the active list, so an object switched
			// off directly with SetActive is also reused.
			if (!pooledObjects[s].activeSelf) {
				return pooledObjects[s];
			}
		}

		//if we haven't reach the maxPoolSize, AddGameObjectToPool should return a new 
		//game object
		if (maxPoolSize > pooledObjects.Count) {
			// Null is returned once maxPoolSize objects exist and all are active, so callers must
			// check the result.
			return AddGameObjectToPool ();
		}

		//return nothing if no objects can be added to the object pool - 
		//we are at max pool size
		return null;
		
	} //end GetInactiveObject()
	
	public void ActivatePooledObject(GameObject objectToActivate){

		//set the game object to true
		objectToActivate.SetActive (true);

		//add it to the list of active objects, once
		if (!activePooledList.Contains (objectToActivate)) {
			activePooledList.Add (objectToActivate);
		}

	} //end ActivatePooledObject()
	
	public void DeactivatePooledObject(GameObject pooledObjectToDeactivate){

		//disable the game object
		pooledObjectToDeactivate.SetActive (false);

		//remove it from the active list
		activePooledList.Remove (pooledObjectToDeactivate);

	} //end DeactivatePooledObject()
	
	public void ActivateAllPooledObjects(){
		
		//loop through the pooled objects
		foreach (GameObject pooledObj in pooledObjects) {

			//make sure there all marked as active
			ActivatePooledObject(pooledObj);
			
		} //end foreach
		
	} //end ActivateAllPooledObjects()
	
	public void DeactivateAllPooledObjects(){

		//loop through all the pooled objects
		foreach (GameObject pooledObj in pooledObjects) {
			
			//set it to false
			pooledObj.SetActive(false);

		} //end foreach

		//clear out the active list
		activePooledList.Clear ();

	} //end DeactivateAllPooledObjects()
	
	/// <summary>
	/// This is the live list, not a copy, so changes made by the caller change the pool.
	/// </summary>
	public List<GameObject> GetActivePooledList(){
		return activePooledList;
	}
	
	public List<GameObject> GetPooledObjectsList(){
		return pooledObjects;

	} //end GetPooledObjectsList()

	public bool ShouldShrink(int newInitialPoolSize) {

		bool value = false;
	
		//determine the difference between what the current pool size is and the new pool size that we're getting sent
		int dif = initialPoolSize - newInitialPoolSize;
		if (dif > SHRINK_DIFFERENCE) {
			value = true;
		}

		return value;
	}

	public bool ShouldGrow(int newInitialPoolSize) {

		bool value = false;
		
		// Any increase grows the pool, while a decrease must exceed SHRINK_DIFFERENCE.
		if (newInitialPoolSize > initialPoolSize) {
			value = true;
		}

		return value;
	}
}
