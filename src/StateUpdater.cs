/// <summary>
/// Unity component whose per-frame Update drives the ControllerManager once InitControllerManager
/// has set it.
/// </summary>
public class StateUpdater: UnityEngine.MonoBehaviour
{
	ControllerManager controllermg;
	
	public StateUpdater()
	{
		
	}
	
	public void InitControllerManager(ControllerManager cm)
	{
		controllermg = cm;
	}
	
	void Update()
	{
		if(controllermg != null)
		{
			controllermg.Update();
		}
	}
	
	
	
}
