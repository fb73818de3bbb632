/*
 * Base entity holding an integer ID and an empty, overridable per-frame Update.
 */
using UnityEngine;

public class BaseGameEntity
{
	int id;
	
	public BaseGameEntity()
	{
	}
	
	public int ID
	{
		get { return id; }
		set { id = value; }
	}
	
	public virtual void Update()
	{
	}
}
