/*
 * Holds a cell prefab, an UltimateScroll reference and a data count that OnListCnt reports.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScrollMaker<T>
{
	public GameObject CellPrefab;	
	public UltimateScroll UltiScroll;
	public int iDataCnt;
	List<T> listA;
	// Use this for initialization
	void Start()
	{

	}


	int OnListCnt()
	{
		return iDataCnt;
	}

}
