/*
 * Button that runs linked treadmills for a time set by the player count, then stops them until it
 * is pressed again. Start chooses the duration and presses the button once itself. Update counts
 * the time and stops the effectors. The button colour is green while the treadmills run and red
 * while they are stopped.
 */
using UnityEngine;
using UnityEngine.Events;
public class TreadmillButton : MonoBehaviour
{
	private Interactable interactable;
    public SpriteRenderer buttonSpr;
	private CastleSettings settings;
	private float ActiveTime;
	private float timer;
	private bool isActive;
	public Treadmill[] Treadmills;

	void Awake()
	{
		settings = Resources.Load("Settings/Castle Settings") as CastleSettings;
		interactable = GetComponent<Interactable>();
		interactable.OnInteraction = Interaction;
    }

	private void Start()
	{
		// A count of 0 falls back to WaveManager's player number. Any value outside 1 to 4 leaves
		// ActiveTime at 0, so the treadmills stop on the first Update after they start.
		switch(GameManager.Instance.PlayersInfo.Count)
		{
			case 1: ActiveTime = settings.TreadmillButton.Players1; break;
			case 2: ActiveTime = settings.TreadmillButton.Players2; break;
			case 3: ActiveTime = settings.TreadmillButton.Players3; break;
			case 4: ActiveTime = settings.TreadmillButton.Players4; break;
			case 0: if (WaveManager.Instance.Temp_NumberOfPlayers == 1) ActiveTime = settings.TreadmillButton.Players1;
				if (WaveManager.Instance.Temp_NumberOfPlayers == 2) ActiveTime = settings.TreadmillButton.Players2;
				if (WaveManager.Instance.Temp_NumberOfPlayers == 3) ActiveTime = settings.TreadmillButton.Players3;
				if (WaveManager.Instance.Temp_NumberOfPlayers == 4) ActiveTime = settings.TreadmillButton.Players4; break;

		}
		// The treadmills start running when the level starts, without a player pressing the
		// button.
		Interaction();
	}

	private void Update()
	{
		if (isActive)
		{
			timer += Time.deltaTime;
			if (timer >= ActiveTime)
			{
				timer = 0;
				isActive = false;
                buttonSpr.color = Color.red;
                for (int i = 0; i < Treadmills.Length; i++)
				{
					Treadmills[i].TreadmillEffector.StopTreadmill();
				}
			}
		}

	}

	void Interaction()
	{
		if (isActive)
			return;

		isActive = true;
        buttonSpr.color = Color.green;
		for (int i = 0; i < Treadmills.Length; i++)
		{
			Treadmills[i].TreadmillEffector.StartTreadmill();
		}
	}

	void OnTriggerStay2D(Collider2D hit)
	{
		if (hit.GetComponent<PlayerInteractions>())
		{
			PlayerInteractions player = hit.GetComponent<PlayerInteractions>();
			// Presses are refused while the treadmills run; the button is offered again once
			// Update ends the run.
			if (isActive)
				player.RemoveInteractivity(interactable, true);
			else
				player.CheckInteractivity(interactable, true);
		}
	}

	void OnTriggerExit2D(Collider2D hit)
	{
		if (hit.GetComponent<PlayerInteractions>())
		{
			PlayerInteractions player = hit.GetComponent<PlayerInteractions>();
			player.RemoveInteractivity(interactable, true);
		}
	}
}
