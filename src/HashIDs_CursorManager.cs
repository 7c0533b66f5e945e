/*
 * Caches animator state-name hashes for the cursor in Awake and declares one state behaviour per
 * cursor state. Only the Init behaviour acts: on entry it initialises the CursorManager on the
 * same object and then disables the animator. The other states hold a controller reference but add
 * no behaviour.
 */
using UnityEngine;

public class HashIDs_CursorManager : MonoBehaviour 
{
	[System.NonSerialized] public int StateInit;
	[System.NonSerialized] public int StateMouseIdle;
	[System.NonSerialized] public int StateMouseWalk;
	[System.NonSerialized] public int StateMouseActive;
	[System.NonSerialized] public int StateMouseHided;
	
	void Awake()
	{	
		StateInit = Animator.StringToHash("Init");
		StateMouseIdle = Animator.StringToHash("Mouse Idle");
		StateMouseWalk = Animator.StringToHash("Mouse Walk");
		StateMouseActive = Animator.StringToHash("Mouse Active");
		StateMouseHided = Animator.StringToHash("Mouse Hided");  
	}
}

public class State_CursorManager_Hided : StateMachineBehaviour 
{
	public CursorManager CursorManagerController;
}

public class State_CursorManager_Init : StateMachineBehaviour 
{
	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		CursorManager controller = animator.gameObject.GetComponent<CursorManager>();
		controller.Init();
		// Disabling the animator here stops any further state transitions once initialisation has
		// run.
		animator.enabled = false;
	}
}

public class State_CursorManager_MouseActive : StateMachineBehaviour 
{
	public CursorManager CursorManagerController;
}

public class State_CursorManager_MouseIdle : StateMachineBehaviour 
{
	public CursorManager CursorManagerController;
}

public class State_CursorManager_MouseWalk : StateMachineBehaviour 
{
	public CursorManager CursorManagerController;
}
