/*
 * Turns the object named "Cube" red when it is tapped, using EasyTouch's simple-tap event. Before
 * a new cube turns red, the cube picked earlier goes back to a fixed blue, so only the latest pick
 * stays red.
 */
using UnityEngine;

public class CubeSelect : MonoBehaviour {
	GameObject cube;

	void OnEnable(){
		HedgehogTeam.EasyTouch.EasyTouch.On_SimpleTap += On_SimpleTap;
	}
	
	void OnDestroy(){
		HedgehogTeam.EasyTouch.EasyTouch.On_SimpleTap -= On_SimpleTap;
	}

	// Use this for initialization
	void Start () {
		cube = null;
	}
	
	void On_SimpleTap( HedgehogTeam.EasyTouch.Gesture gesture){
		if (gesture.pickedObject != null && gesture.pickedObject.name == "Cube"){
			// The reset must run before cube is reassigned, because ResteColor recolours whatever
			// cube still refers to.
			ResteColor();
			cube = gesture.pickedObject;
			cube.GetComponent<Renderer>().material.color = Color.red;
		}
	}
	
	void ResteColor(){
		if (cube != null)
		{
			cube.GetComponent<Renderer>().material.color = new Color(60f/255f, 143f/255f, 201f/255f);
		}
	}
}
