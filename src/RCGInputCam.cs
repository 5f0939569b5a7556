/*
 * Turns a touch drag into one move command for the GameManager's current runner. The start point
 * is stored on touch start, and on release the drag vector picks left, right, forward or backward.
 * Handlers are attached in OnEnable and detached in OnDisable.
 */
using UnityEngine;

public class RCGInputCam : MonoBehaviour
{
	Vector2 LastSwipe = Vector3.zero;
	Vector2 StartPos = Vector3.zero;
	
	bool didSwipe = false;

	void OnEnable()
	{
		EasyTouch.On_TouchUp += On_TouchUp;
		EasyTouch.On_TouchStart += On_TouchStart;
	}
	
	void OnDisable()
	{
		EasyTouch.On_TouchUp-= On_TouchUp;
		EasyTouch.On_TouchStart -= On_TouchStart;
	}
	
	
    public void On_TouchStart(Gesture gesture)
    {
		StartPos = gesture.position;
    }
	 
    public void On_TouchUp(Gesture gesture)
    {
    	LastSwipe = gesture.position - StartPos;

		float swipeX = Mathf.Abs(LastSwipe.x);
		float swipeY = Mathf.Abs(LastSwipe.y);
		
		// The larger axis wins, and a tie goes to the default. Under 15 units also falls through,
		// so (30,-10) sends right but (10,5) sends forward.
		if(swipeX > swipeY)
		{
			if (LastSwipe.x > 15f)
			{
				Singleton<GameManager>.Instance.CurrentRunner.SendMessage("MovePlayer", "right");
				return;
			}
			else if (LastSwipe.x < -15f)
			{
				Singleton<GameManager>.Instance.CurrentRunner.SendMessage("MovePlayer", "left");
				return;
			}
		}
		else if(swipeY > swipeX)
		{
			if (LastSwipe.y > 15f)
			{
				Singleton<GameManager>.Instance.CurrentRunner.SendMessage("MovePlayer", "forward");
				return;
			}
			else if (LastSwipe.y < -15f)
			{
				Singleton<GameManager>.Instance.CurrentRunner.SendMessage("MovePlayer", "backward");
				return;
			}
			
		}

		// default forward
		Singleton<GameManager>.Instance.CurrentRunner.SendMessage("MovePlayer", "forward");
    }
		

}
