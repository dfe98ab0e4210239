using UnityEngine;

/// <summary>
/// Attachment point for opening up slots on models. Allows you to attach prefabs marked by InvAttachment, and equip/unequip them dynamically.
/// </summary>

[AddComponentMenu("NGUI/Examples/Item Attachment Point")]
public class InvAttachmentPoint : MonoBehaviour
{
	public InvBaseItem.Slot slot;

	GameObject mPrefab;
	GameObject mChild;

	/// <summary>
	/// Attach a specified prefab.
	/// </summary>

	public GameObject Attach (GameObject prefab)
	{
		// Attaching the same prefab again keeps the existing child and returns it. Passing null
		// destroys the current child.
		if (mPrefab != prefab)
		{
			mPrefab = prefab;

			// Destroy the previous child
			if (mChild != null) Destroy(mChild);

			// Create the new child
			if (mPrefab != null)
			{
				Transform t = transform;
				mChild = Instantiate(mPrefab, t.position, t.rotation) as GameObject;
				Transform ct = mChild.transform;

				// Set the parent and reset the local transform
				ct.parent = t;
				// Reparenting keeps the world pose. These resets make the child sit exactly at the
				// point and inherit its scale.
				ct.localPosition = Vector3.zero;
				ct.localRotation = Quaternion.identity;
				ct.localScale = Vector3.one;
			}
		}
		return mChild;
	}
}
