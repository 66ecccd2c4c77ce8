/*
 * Applies a saved player choice as materials at startup: Start reads one index, then puts the
 * jetMaterials entry at that index on every mesh renderer under jet and jet1, and the
 * robotMaterials entry on the first skinned renderer under robot and robotani.
 */
using UnityEngine;

public class TexturChange : MonoBehaviour
{
	public GameObject robot;
	public GameObject jet;
	public GameObject jet1;
	public GameObject robotani;
	public Material[] jetMaterials;
	public Material[] robotMaterials;
	private MeshRenderer[] heli;
	private MeshRenderer[] heliTransformation;
	int colorToChange;
	// Use this for initialization
	void Start ()
	{
		// The stored value is treated as 1-based, so a saved 1 selects element 0, and a missing
		// key gives -1.
		colorToChange = PlayerPrefs.GetInt ("player")-1;
		ChangeRobotColor (colorToChange);
		ChangeHeliTranformColor (colorToChange);
		ChangeHeliColor (colorToChange);
	}

	void ChangeHeliColor (int materailNumber)
	{
		heli = jet.GetComponentsInChildren<MeshRenderer> ();
		for (int a = 0; a < heli.Length; a++) {
			heli [a].material = jetMaterials [materailNumber];
		}
	}

	void ChangeHeliTranformColor (int transformNumber)
	{
		heliTransformation = jet1.GetComponentsInChildren<MeshRenderer> ();
		for (int a = 0; a < heliTransformation.Length; a++) {
			heliTransformation [a].material = jetMaterials [transformNumber];
		}
	}

	void ChangeRobotColor (int num)
	{
		robot.GetComponentInChildren<SkinnedMeshRenderer>().material = robotMaterials [num];
		robotani.GetComponentInChildren<SkinnedMeshRenderer>().material = robotMaterials [num];
	}

}
