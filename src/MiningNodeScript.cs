/*
 * Represents a mineable node that holds at most one mining miner and one waiting miner. In
 * networked games it syncs scale, position and rotation. The owning copy creeps forward at a fixed
 * height, and remote copies ease toward the last values received.
 */
using UnityEngine;

public class MiningNodeScript : MonoBehaviour {

	/// <summary>
	/// current is the miner allowed to mine; waiting is the single queued miner that freeMining
	/// promotes.
	/// </summary>
	public MinerScript current;
	public MinerScript waiting;
	
	private Vector3 nPosition;
	private Quaternion nRotation;
	public bool mine;
	private Vector3 nScale;
	
	// Use this for initialization
	void Start () {
		if (this.networkView) {
			// Makes OnSerializeNetworkView the stream handler for this view.
			this.networkView.observed = this;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (MainScript.IsNetworkedGame() && this.networkView) {
		this.mine = this.networkView.isMine;
			if (!this.networkView.isMine) {
				transform.localScale = nScale;
				// Jumps straight to the target when more than 3 units off; otherwise it eases in
				// with a factor of deltaTime * 2.
				if (Vector3.Distance(transform.position, nPosition) > 3f) {
					transform.position = nPosition;
				} else {
					transform.position = Vector3.Lerp(transform.position, nPosition, Time.deltaTime * 2);
				}
				transform.rotation = Quaternion.Slerp(transform.rotation, nRotation, Time.deltaTime * 2);
			} else {
				//move node
				transform.Translate(Vector3.forward * Time.deltaTime * 0.01f);
				transform.position = new Vector3(transform.position.x, -0.2f, transform.position.z);
			}
		}
	}
	
	public bool isBeingMined() {
		if (this.current != null)
			return true;
		return false;
	}
	
	public bool isWaitingFree() {
		if (this.waiting == null)
			return true;
		return false;
	}
	
	public void setMining(MinerScript m) {
		this.current = m;
	}
	
	public void setWaiting(MinerScript m) {
		this.waiting = m;
	}
	
	/// <summary>
	/// For example, with current A and waiting B, the result is current B and waiting null; with no
	/// waiting miner, current becomes null.
	/// </summary>
	public void freeMining() {
		if (this.waiting != null) {
			this.current = this.waiting;
			this.waiting = null;
		} else {
			this.current = null;
		}
	}
	
	void OnSerializeNetworkView(BitStream stream, NetworkMessageInfo info)
	{
		// Scale, position and rotation must be written and read in the same order.
		if (stream.isWriting) {
			Vector3 scale = transform.localScale;
			Vector3 pos = transform.position;
			Quaternion rot = transform.rotation;
			stream.Serialize(ref scale);
			stream.Serialize(ref pos);
			stream.Serialize(ref rot);
		} else {
			Vector3 nScale = Vector3.zero;
			Vector3 pos = Vector3.zero;
			Quaternion rot = Quaternion.identity;
			
			stream.Serialize(ref nScale);
			stream.Serialize(ref pos);
			stream.Serialize(ref rot);
				
			this.nScale = nScale;
			this.nPosition = pos;
			this.nRotation = rot;
		}
	}

}
