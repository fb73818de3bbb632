/*
 * Builds the server-selection popup and wires each server entry to report its ID back to the login
 * screen. Init first fills a fixed set of "recent" slots from the processor's last-login IDs, then
 * clones a template row for every server in the processor's full list, and each clicked entry
 * calls UILogin.ServerSelected and closes the popup. The popup's MessageBox arrives through
 * OnCreate and is kept in container, which Finish and the close button both use, so OnCreate must
 * have run before any entry or the close button is clicked. After filling, the table is laid out
 * and its collider refresh is deferred.
 */
using UnityEngine;
using System.Collections.Generic;

public class LoginServerList: MonoBehaviour, MessageBoxAttachment
{
	public GameObject recentRoot;
	public GameObject allServerCopyOrigin;
	public UITable table;
	public UIButton closeButton;

	private MessageBox container;

	public void Init(LoginProcessor processor, UILogin login)
	{
		InitRecentServer (processor, login);
		InitALlServer (processor, login);

		table.Reposition ();
		// Invoke looks UpdateCollider up by name and runs it 0.3 seconds later, so renaming that
		// method breaks this call without a compile error.
		Invoke ("UpdateCollider", 0.3f);
	}

	private void InitRecentServer(LoginProcessor processor, UILogin login)
	{
		int[] serverIds = processor.GetLastLoginServerIds ();

		// index counts only IDs found in serverInfoIdIndex, so slots fill in order without gaps:
		// IDs [5, 99, 7] with 99 unknown put 5 in Server0 and 7 in Server1.
		int index = 0;
		for(int i = 0; i < serverIds.Length; ++i)
		{
			int serverId = serverIds[i];
			if(!processor.serverInfoIdIndex.ContainsKey(serverId))
			{
				continue;
			}

			Dictionary<string, string> serverInfo = processor.serverInfoIdIndex[serverId];
			string gameObjName = i.ToString().PadLeft(3, '0') + "_Server_" + serverId;

			// recentRoot needs a child named "ServerN" for each known ID, or FindChild returns
			// null and the next access throws.
			GameObject copy = recentRoot.transform.FindChild("Server" + index++).gameObject;
			copy.SetActive(true);
			UILabel label = copy.transform.FindChild("ServerName").GetComponent<UILabel>();
			label.text = serverInfo["ServerName"];

			PressEventButton pEventButton = copy.GetComponent<PressEventButton>();
			List<EventDelegate> list = new List<EventDelegate>();
			// serverId is declared inside the loop, so each delegate captures its own server's ID,
			// not the last one.
			list.Add(new EventDelegate(delegate() {
				login.ServerSelected(serverId);
				Finish();
			}));
			pEventButton.onClick = list;
		}

		// The recent section is shown whenever any ID was returned, even if none of them was in
		// serverInfoIdIndex.
		if (serverIds.Length > 0) {
			recentRoot.SetActive (true);
		}
	}

	private void InitALlServer(LoginProcessor processor, UILogin login)
	{
		List<Dictionary<string, string>> serverList = processor.serverList;
		int serverCount = serverList.Count;

		Transform allServer = UTTools.DeepChildSearch (this.transform, "ServerGrid");

		for(int i = 0; i < serverCount; ++i)
		{
			Dictionary<string, string> serverInfo = serverList[i];
			// int.Parse throws if the entry has no "ServerId" or it is not numeric.
			int serverId = int.Parse(serverInfo["ServerId"]);
			// Server 7 gives "007_Server_7"; padding to three digits keeps names of IDs up to 999
			// in numeric order when sorted as text.
			string gameObjName = serverId.ToString().PadLeft(3, '0') + "_Server_" + serverId;

			GameObject copy = ResourceSystem.CopyGameObjToParent(allServerCopyOrigin, allServer);
			copy.name = gameObjName;
			copy.SetActive(true);
			UILabel label = copy.transform.FindChild("ServerName").GetComponent<UILabel>();
			label.text = serverInfo["ServerName"];

			PressEventButton pEventButton = copy.GetComponent<PressEventButton>();
			List<EventDelegate> list = new List<EventDelegate>();
			list.Add(new EventDelegate(delegate() {
				login.ServerSelected(serverId);
				Finish();
			}));
			pEventButton.onClick = list;
		}

		if (serverCount > 0) {
			allServer.GetComponent<UIGrid> ().Reposition ();
			// Assumes ServerGrid's direct parent carries the UIScrollView.
			allServer.parent.GetComponent<UIScrollView> ().ResetPosition ();
		}
	}

	public void OnCreate(MessageBox box)
	{
		// The box is stored here because Finish and every entry's click handler close the popup
		// through container.
		container = box;
		List<EventDelegate> list = new List<EventDelegate> ();
		list.Add(new EventDelegate(delegate() {
			container.Finish();
		}));
		closeButton.onClick = list;
	}

	private void UpdateCollider()
	{
		NGUITools.UpdateWidgetCollider (table.gameObject);
	}

	public void Finish()
	{
		container.Finish ();
	}

	public void OnFinish(MessageBox box)
	{

	}
}
