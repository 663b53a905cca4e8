// Stand-in for Photon PUN classic (PhotonStream): values written in order are read back in the same order.
using System.Collections.Generic;
using UnityEngine;

public class PhotonStream
{
	public bool isWriting;
	Queue<object> data = new Queue<object>();

	public void Serialize(ref Vector3 obj)
	{
		if (isWriting)
			data.Enqueue(obj);
		else
			obj = (Vector3)data.Dequeue();
	}

	public void Serialize(ref Quaternion obj)
	{
		if (isWriting)
			data.Enqueue(obj);
		else
			obj = (Quaternion)data.Dequeue();
	}
}
