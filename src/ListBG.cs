/*
 * Holds two ArrayLists, created empty so callers can add at once.
 */
using UnityEngine;
using System.Collections;

public class ListBG {

	public ArrayList listGO;
	public ArrayList listSR;

	public ListBG() {
		listGO = new ArrayList();
		listSR = new ArrayList();
	}

}
