using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ButtonGroup_Q4 : ButtonGroup
{
	// Prefabs -----------------------------------------------------------------
	public GameObject mirrorPrefab;
	public GameObject cigarPrefab;
	public GameObject billsPrefab;
	public GameObject chipsPrefab;
	// -------------------------------------------------------------------------


	// Start is called before the first frame update
	void Start()
	{
		
	}

	/// <summary>
	/// This group animates no existing children and spawns four props instead, so calling this
	/// twice spawns two sets.
	/// </summary>
	public override void DealControls()
	{
		// Start Delay (Then Mirror Part)
		StartCoroutine(StartDealDelay());
	}

	/// <summary>
	/// All four props are created in one frame after 7.5 s. The coroutine stops if this object is
	/// destroyed or deactivated first.
	/// </summary>
	private IEnumerator StartDealDelay()
	{

		// DealDelay
		yield return new WaitForSeconds(7.5f); 
		// -------------------------------------------------------------------------


		// Mirror
		GameObject mirror = Instantiate(mirrorPrefab);
	    // Assigning parent keeps the prefab's world position, and each new child goes last in the
	    // hierarchy.
	    mirror.transform.parent = transform; 


	    // Cigar Begin --------------------------------------------------------------
		GameObject cigar = Instantiate(cigarPrefab);
	    cigar.transform.parent = transform; 



	    // Bills & Chips Begin -------------------------------------------------------
		GameObject bills = Instantiate(billsPrefab);
	    bills.transform.parent = transform; 

	    GameObject chips = Instantiate(chipsPrefab);
	    chips.transform.parent = transform; 

    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
