/*
 * Implements IInteractableTarget and reports itself ready for interaction at all times.
 */
using UnityEngine;
using Opsive.ThirdPersonController;
//電気イスへの、インタラクションを設定するクラス。
public class DenkiIsuSwitchInteractive: MonoBehaviour , IInteractableTarget
{

	// Use this for initialization
	void Awake () {
		
	}
	public void Interact()
	{
	
	}

	public bool IsInteractionReady()
	{
		//Carあってもない場合でも操作できるようにしたのでいつでもtrue;
		return true;
	}
}
