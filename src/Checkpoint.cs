/*
 * Chains checkpoints into a course through next and previous links, with the static current
 * marking the one to reach. Awake links each next back to its owner, and Start makes the head of
 * the chain current. Enabling or disabling a checkpoint does the same to the rest of the chain.
 * Update tints each checkpoint by its role, and triggers ask the vehicle's PlaneController to
 * reload or save as it passes.
 */
using System;
using System.Collections;
using UnityEngine;

public class Checkpoint : MonoBehaviour
{
	public Checkpoint next;

	public Color normalColor;

	public Color activeColor;

	public Color inactiveColor;

	public static Checkpoint current;

	public Checkpoint previous;

	protected Renderer[] rends;

	public bool requirePlayerToLand;

	public UILabel activeText;

	/// <summary>
	/// Stays true until the vehicle clears this checkpoint. Cleared checkpoints ignore triggers and
	/// show inactiveColor.
	/// </summary>
	protected bool state = true;

	public float minThrottle = 0.5f;

	private int index = 1;

	/// <summary>
	/// Compared with Time.time, so it holds an absolute time, and activeText shows until then.
	/// </summary>
	private float textTimer = -1f;

	private ParticleSystem particles;

	public virtual void Awake()
	{
		if (this.next != null)
		{
			this.next.previous = this;
		}
	}

	private void OnDisable()
	{
		if (this.next != null)
		{
			this.next.gameObject.SetActive(false);
		}
	}

	private void OnEnable()
	{
		if (this.next != null)
		{
			this.next.gameObject.SetActive(true);
		}
	}

	private void Start()
	{
		// Relies on every Awake having run first to fill previous.
		if (this.previous == null)
		{
			Checkpoint.current = this;
		}
		if (base.renderer == null)
		{
			this.rends = base.GetComponentsInChildren<Renderer>();
		}
		else
		{
			this.rends = new Renderer[]
			{
				base.renderer
			};
		}
		this.particles = base.GetComponentInChildren<ParticleSystem>();
		if (Checkpoint.current == this)
		{
			// This is absolute time 10, so the first checkpoint's text shows until Time.time
			// reaches 10.
			this.SetTextTimer(10f);
		}
	}

	public int GetIndex()
	{
		return this.index;
	}

	public bool GetState()
	{
		return this.state;
	}

	public void SetTextTimer(float timer)
	{
		this.textTimer = timer;
	}

	public virtual void Update()
	{
		if (Checkpoint.current == this)
		{
			if (!this.particles.isPlaying)
			{
				this.particles.Play();
			}
			foreach (Renderer rend in this.rends)
			{
				rend.material.SetColor("_TintColor", this.activeColor);
			}
			if (this.activeText != null)
			{
				if (this.textTimer > Time.time)
				{
					this.activeText.enabled = true;
				}
				else
				{
					this.activeText.enabled = false;
				}
			}
		}
		else if (this.state)
		{
			foreach (Renderer rend in this.rends)
			{
				rend.material.SetColor("_TintColor", this.normalColor);
			}
		}
		else
		{
			foreach (Renderer rend in this.rends)
			{
				rend.material.SetColor("_TintColor", this.inactiveColor);
			}
		}
		if (Checkpoint.current != this)
		{
			if (this.particles.isPlaying)
			{
				this.particles.Stop();
			}
			if (this.activeText != null)
			{
				this.activeText.enabled = false;
			}
		}
	}

	private IEnumerator PlayChatter()
	{
		yield return new WaitForSeconds(UnityEngine.Random.Range(0.1f, 1.5f));
		PlaneController.PlayChatter();
		yield break;
	}

	public virtual void OnDrawGizmos()
	{
		if (Application.isEditor)
		{
			Gizmos.color = Color.blue;
			if (this.next != null)
			{
				Gizmos.DrawLine(base.transform.position, this.next.transform.position);
			}
		}
	}

	public virtual void OnTriggerEnter(Collider col)
	{
		// Entering an uncleared checkpoint that is not the current one asks the plane to load its
		// saved checkpoint.
		if (this.state && col.tag == "VEHICLE" && Checkpoint.current != this)
		{
			PlaneController plane = col.GetComponent<PlaneController>();
			if (plane != null)
			{
				plane.LoadCheckpoint();
			}
		}
	}

	public virtual void OnTriggerStay(Collider col)
	{
		if (this.state && col.tag == "VEHICLE" && Checkpoint.current == this)
		{
			PlaneController plane = col.GetComponent<PlaneController>();
			if (plane != null && (plane.IsLanded() || !this.requirePlayerToLand))
			{
				if (this.next != null)
				{
					Checkpoint.current = this.next;
					this.next.SetTextTimer(Time.time + 10f);
				}
				else
				{
					// Past the last checkpoint, current becomes null, which hides the camera
					// arrow.
					Checkpoint.current = null;
				}
				// Range(0,100) yields 0..99, so 49 values in 100 start the delayed chatter.
				if (UnityEngine.Random.Range(0, 100) > 50)
				{
					base.StartCoroutine(this.PlayChatter());
				}
				plane.CheckpointSave(base.transform.position, base.transform.rotation, this.minThrottle);
				// Clearing state also stops later entries from triggering a reload here.
				this.state = false;
			}
		}
	}
}
