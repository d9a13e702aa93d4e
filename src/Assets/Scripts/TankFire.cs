/*
 * Drives the fire button: press-down records a touch, pointer exit cancels it, and release fires
 * if there was a touch and ReadyToFire is true. PutAmmo picks the prefab, spawn depth and icon
 * from a type code. A shot spawns the ammo at FirePos, pushes it along the turret-to-muzzle line,
 * clears ReadyToFire, reports the ammo type to gameConstructor on the main camera, and shows the
 * fire sprite for 0.63 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TankFire : MonoBehaviour {
	private bool Touched;
	public bool ReadyToFire;
	/// <summary>
	/// Multiplies the raw turret-to-muzzle vector, so the push grows with the distance between the
	/// two points.
	/// </summary>
	private float force = 200;
	public GameObject Bullet; //Ammo prefab
	public GameObject Basket;
	public GameObject Pinball;
	public GameObject FirePos;
	public GameObject Turret;
	public GameObject FlipperColSprite;
	public GameObject FlipColR;
	public GameObject FlipColL;
	public GameObject FireSprite;
	public GameObject TankBody;
	public Sprite BtnPressed;
	public Sprite Btn;
	private GameObject Ammo; //Selected ammo prefab
	private GameObject Cbullet; //Fired ammo
	private float ZPos;
	private int AmmoType;
	public Image ShowBulletType;
	public Sprite BulletS;
	public Sprite BasketS;
	public Sprite PinS;
	private Vector3 BulletTypePos = new Vector3(0, -220, 0);

	public void PressedD(){
		Touched = true;
		GetComponent<Image> ().sprite = BtnPressed;
	}
	public void PressedU(){
		GetComponent<Image> ().sprite = Btn;
		if (Touched && ReadyToFire) {
			Vector3 ObjectPos = FirePos.transform.position;
			Vector3 TurretPos = Turret.transform.position;
			Cbullet = (GameObject)Instantiate (Ammo, new Vector3 (ObjectPos.x, ObjectPos.y, ZPos), Quaternion.identity);
			// Type 1 carries Bullet on the root; other types use GetComponentInChildren, which
			// also checks the root.
			if (AmmoType == 1)
				Cbullet.GetComponent<Bullet> ().BulletType = AmmoType;
			else
				Cbullet.GetComponentInChildren<Bullet> ().BulletType = AmmoType;
			// Dropping z keeps the push in the XY plane; for example, muzzle (1, 2) and turret (0,
			// 1) give (1, 1) * 200 = (200, 200).
			Vector3 BulletDirection = ((new Vector3 (ObjectPos.x, ObjectPos.y, 0)) - (new Vector3 (TurretPos.x, TurretPos.y, 0)));
			Cbullet.GetComponent<Rigidbody> ().AddForce (BulletDirection * force);

			// Blocks any further shot until ReadyToFire is set true again.
			ReadyToFire = false;
			// A missing Vibrate key reads as 1, so vibration is on.
			if(PlayerPrefs.GetInt("Vibrate", 1) == 1)
				Handheld.Vibrate();

			Camera.main.GetComponent<gameConstructor> ().TankFired (AmmoType);
			FireSprite.SetActive (true);
			TankBody.GetComponent<TankAnimation> ().TankFireAudio ();
			StartCoroutine ("FireOff");

			// Hides the ammo icon and puts it back at (0, -220, 0).
			ShowBulletType.color = Color.clear;
			ShowBulletType.rectTransform.localPosition = BulletTypePos;
				}
	}
	public void PressedE(){
		Touched = false;
		GetComponent<Image> ().sprite = Btn;
	}

	/// <summary>
	/// Types 4 and 5 reuse the bullet and basket prefabs and icons, differing only in the AmmoType
	/// passed on. Pinball spawns at z -0.66. Any other value sets AmmoType but keeps the previous
	/// prefab and icon.
	/// </summary>
	public void PutAmmo(int type){
		AmmoType = type;
		switch (type) {
		case 1: //Bullet
			Ammo = Bullet;
			ZPos = 0;
			ShowBulletType.sprite = BulletS;
			break;
		case 2: //Basket
			Ammo = Basket;
			ZPos = 0;
			ShowBulletType.sprite = BasketS;
			break;
		case 3: //Pinball
			Ammo = Pinball;
			ZPos = -0.66f;
			ShowBulletType.sprite = PinS;
			break;
		case 4: //Double bullet
			Ammo = Bullet;
			ZPos = 0;
			ShowBulletType.sprite = BulletS;
		break;
		case 5: //Double basket
			Ammo = Basket;
			ZPos = 0;
			ShowBulletType.sprite = BasketS;
			break;
		}
	}

	IEnumerator FireOff(){
		// Sets how long the fire sprite stays visible after each shot.
		yield return new WaitForSeconds (0.63f);
		FireSprite.SetActive (false);
	}
}
