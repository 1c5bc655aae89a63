using UnityEngine;

public class User : MonoBehaviour {
	
	private Simulation sim;
	
	void Awake () {
		
		//get the simulation
		GameObject simulationHolder = GameObject.Find("Simulation");
		if (simulationHolder != null) {
			this.sim = simulationHolder.GetComponent<Simulation>();					
		}		
				
	}
	
	void Start () {
		
		//login
		//this assigns the user to the cameras and user components
		Login();		
		
	}
	
	public void Login() {
		if (sim != null) {
			sim.AddUser(this);				
		}
		
	}
	
	public Simulation GetSimulation() {
		return sim;
	}
	
}
