using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Base class for creating dynamic lists on demand.
/// </summary>
public class Helper_Populator<TT> : MonoCached {
	public GameObject prefab;
	public RectTransform root;
	protected List<GameObject> instances = new List<GameObject>();
	private Coroutine population;
	
	/// <summary>
	/// Will attempt to generate the list based on the input source objects.
	/// </summary>
	/// <param name="sourceObjects">Import array that will be used for building the list.</param>
	public virtual void Populate(TT[] sourceObjects) {
		Clear();
		
		for(int i=0; i<sourceObjects.Length; i++) { 	// Go through each item.
			var go = GameObject.Instantiate(prefab) as GameObject;						// Create a new copy of the tile.
			go.transform.SetParent(root);								// Parent it to our scroll view.
			go.transform.localScale = Vector3.one;								// Generic re-parenting needs the the items scales / positions / rotations reset.
			go.transform.localPosition = Vector3.zero;
			go.transform.localRotation = Quaternion.identity;
			go.SetActive(true);											// Enable the new item.
			CreateObject(sourceObjects[i], go, i);						// Create our new object and send in the original path, the reference object, as well as the index it was created at.
			instances.Add(go);											// Store in our list of instantiated objects.
		}
	}
	
	/// <summary>
	/// Will attempt to generate the list based on the input source objects.
	/// </summary>
	/// <param name="sourceObjects">Import array that will be used for building the list.</param>
	public virtual void PopulateAsync(TT[] sourceObjects) {
		Clear();
		population = StartCoroutine(AsyncPopulation(sourceObjects));
	}
	
	IEnumerator AsyncPopulation(TT[] sourceObjects) {
		for(int i=0; i<sourceObjects.Length; i++) { 	// Go through each item.
			var go = CreateBlankObject();
			CreateObject(sourceObjects[i], go, i);						// Create our new object and send in the original path, the reference object, as well as the index it was created at.
			instances.Add(go);											// Store in our list of instantiated objects.
			yield return null;											// Wait 1 Frame to visually single out the item load process.
		}
	}
	
	public virtual GameObject CreateBlankObject() {
		var go = GameObject.Instantiate(prefab) as GameObject;						// Create a new copy of the tile.
		go.transform.SetParent(root);								// Parent it to our scroll view.
		go.transform.localScale = Vector3.one;								// Generic re-parenting needs the the items scales / positions / rotations reset.
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		go.SetActive(true);											// Enable the new item.
		return go;
	}
	
	public virtual void CreateObject(TT source, GameObject obj, int index) {
	}
	
	public virtual void Clear() {
		if(population != null)
			StopCoroutine(population);
		for(int i=0; i<instances.Count; i++) 
			if(instances[i]!= null) 
				Destroy(instances[i]);
		instances.Clear();
	}
}
