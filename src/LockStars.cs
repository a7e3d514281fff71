/*
 * Each frame, while there is no network connection, moves this object to sit two units above the
 * main camera, matching its x and z.
 */
using UnityEngine;
using System;

[System.Serializable]
public class LockStars : MonoBehaviour
{
	public virtual void Update () {
if (Network.peerType == NetworkPeerType.Disconnected){
// Transform.position returns a copy, so each axis is changed on a local vector and written back.
Vector3 position = transform.position;
position.y = Camera.main.transform.position.y+2;
transform.position = position;
position = transform.position;
position.x = Camera.main.transform.position.x;
transform.position = position;
position = transform.position;
position.z = Camera.main.transform.position.z;
transform.position = position;
}
}

}
