/*
 * Collects the WeaponCore children on the first physics step and fires the first ready one when
 * the control triggers. E stows the ready weapon and readies the next in list order, wrapping
 * around. WeaponInventoryChanged rebuilds the list from the current children, so it must run again
 * whenever weapons are added or removed.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using CytaLia.Control;

namespace CytaLia.Weapons
{
	public class ControlsWeapon : ButtonPressControllable
	{
		private List<WeaponCore> weapons;

		private void Update()
		{
			if(Input.GetKeyDown(KeyCode.E))
			{
				SwitchWeapon();
			}
		}

		private void FixedUpdate()
		{
			if(weapons == null)
			{
				weapons = new List<WeaponCore>();
				WeaponInventoryChanged();
			}

			if(Controls.isTriggered())
			{
				// Clearing the trigger before attacking consumes it, so one press produces one
				// Attack.
				Controls.Clear();
				Attack();
			}
		}

		private void SwitchWeapon()
		{
			Debug.Log("WeaponSwitching");

			// With fewer than two weapons there is nothing to cycle to.
			if(weapons.Count < 2) return;
			WeaponCore CurrWeapon = GetReadyWeapon();
			if(CurrWeapon == null)
			{
				weapons[0].Ready();
				return;
			}

			int index = weapons.IndexOf(CurrWeapon);
			// Example: with three weapons and index 2 ready, (2+1) % 3 = 0 wraps back to the
			// first.
			int index2 = (index+1) % weapons.Count;
			weapons[index].Stow();
			weapons[index2].Ready();
		}

		private void Attack()
		{
			WeaponCore CurrWeapon = GetReadyWeapon();
			if(CurrWeapon != null) CurrWeapon.transform.SendMessage("Attack");
		}

		private WeaponCore GetReadyWeapon()
		{
			return weapons.Where(w => w.IsReady).FirstOrDefault();
		}

		public void DropWeapon()
		{
			WeaponCore CurrWeapon = GetReadyWeapon();
			if(CurrWeapon != null) CurrWeapon.Drop();
		}

		public void WeaponInventoryChanged()
		{
			weapons.Clear();
			weapons.AddRange(GetComponentsInChildren<WeaponCore>());
			// If weapons exist but none is ready, the first one found is readied so the holder
			// always has one drawn.
			if(HoldingButNotReady()) weapons[0].Ready();
		}

		private bool HoldingButNotReady()
		{
			return weapons.Count != 0 && weapons.Where(w => w.IsReady).Count() == 0;
		}
	}
}
