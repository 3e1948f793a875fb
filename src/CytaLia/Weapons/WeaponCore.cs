/*
 * Holds a weapon's state and visibility. Ready means drawn and visible; held means owned but
 * possibly stowed out of sight. Equip parents it to an owner at zero offset, Drop unparents it and
 * leaves it visible, and Start stows every weapon so each begins hidden and not ready.
 */
using UnityEngine;

namespace CytaLia.Weapons
{
	public class WeaponCore : MonoBehaviour
	{
		public bool IsReady		{ get; private set; }
		public bool IsHeld		{ get; private set; }
		private SpriteRenderer rend;

		public void Ready()
		{
			IsReady = true;
			rend.enabled = true;
		}

		public void Stow()
		{
			IsReady = false;
			IsHeld = true;
			rend.enabled = false;
		}

		public void Drop()
		{
			IsReady = false;
			IsHeld = false;
			rend.enabled = true;
			transform.parent = null;
		}

		public void Equip(Transform owner)
		{
			IsReady = true;
			IsHeld = true;
			rend.enabled = true;

			transform.parent = owner;
			transform.localPosition = Vector3.zero;
		}

		public void Start()
		{
			rend = GetComponent<SpriteRenderer>();
			Stow();
		}
	}
}
