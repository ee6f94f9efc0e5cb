/*
 * Moves objects standing inside this trigger to a linked teleporter after a delay. The trigger
 * callbacks keep a list of transforms. Teleport starts a coroutine that raises the Animator
 * cooldown flag, waits, shifts each listed object, empties the list and lowers the flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Teleporter : MonoBehaviour
{
	private CastleSettings settings;
    public Teleporter connectedTeleporters;
	private float teleportTime;
	/// <summary>
	/// Transforms currently inside the trigger, one entry each; filled while they stay, pruned on
	/// exit and cleared after each teleport.
	/// </summary>
	List<Transform> objects = new List<Transform>();

	public Animator _anim { get; set; }

	void Awake()
    {
		settings = Resources.Load("Settings/Castle Settings") as CastleSettings;
		teleportTime = settings.TeleporterTeleportTime;

		_anim = GetComponent<Animator>();
	}

	IEnumerator Start()
    {
		yield return new WaitForSeconds(0.5f);
	}

	public void Teleport()
    {
		StartCoroutine(TeleportCoroutine());
	}

	IEnumerator TeleportCoroutine()
    {
		_anim.SetBool("IsCooldown", true);
		yield return new WaitForSeconds(teleportTime);
		for (int i = 0; i < objects.Count; i++)
        {
			// Objects on the Scales layer stay where they are, but the Clear below still drops
			// them from the list.
			if (objects[i].gameObject.layer == (int)Layers.Scales)
				continue;
			// Keeps the object's offset from this teleporter, in local coordinates: with this
			// teleporter at (2,0), the object at (3,1) and the linked one at (10,5), distance is
			// (-1,-1) and the new position is (11,6).
			var distance = transform.localPosition - objects[i].localPosition;
			objects[i].localPosition = connectedTeleporters.transform.localPosition - distance;
		}
		objects.Clear();
        _anim.SetBool("IsCooldown", false);
    }

    void AddObjectToList(Transform objectTransform)
    {
		for (int i = 0; i < objects.Count; i++)
        {
			if (objects[i] == objectTransform)
				return;
        }
		objects.Add(objectTransform);
    }

    void OnTriggerStay2D(Collider2D hit)
    {
		if (hit.GetComponent<Transform>())
        {
			AddObjectToList(hit.GetComponent<Transform>());
		}
	}

	void OnTriggerExit2D(Collider2D hit)
	{
		if (hit.GetComponent<Transform>())
		{
			for (int i = 0; i < objects.Count; i++)
			{
				if (objects[i] == hit.GetComponent<Transform>())
				{
					objects.RemoveAt(i);
					break;
				}
			}
		}
	}

	public void PlaySFXActive()
    {
		AudioManager.Instance.PlayEvent("Portal_Active", gameObject);
	}

	public void PlaySFXReload()
	{
		AudioManager.Instance.PlayEvent("Portal_Reload", gameObject);
	}
}
