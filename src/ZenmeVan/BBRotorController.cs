/*
 * Drives one slot-machine reel. Start resolves the reel's images, coin spawn points and buttons
 * from fixed child paths, then fills the images from _rotorData. activateRotor starts a looping
 * spin sound and the animator, and schedules three Invoke calls that change animation speed and
 * pitch at thirds of the total spin time. The last of these passes the target index to the child
 * BBPosReceiverTrigger. gotStopRotor freezes the animation, reports the landed sprite's texture
 * name to BBSlotGameController and resets the target index to -1. executeEjectCoins spawns coins
 * at random spawn points.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace ZenmeVan{
	public class BBRotorController : MonoBehaviour
	{
		public bool  setAllImageAtSameDimensionAtStart;
		public Vector2  imageSize;

		/// <summary>
		/// setAllBaseImages overwrites every entry, so the length of 20 sets how many children
		/// "SlotRotor/0" to "SlotRotor/19" must exist.
		/// </summary>
		public Image[] imagesList = new Image[20];
		public Animator _ani;
		public GameDataScriptable _rotorData;
		public Sprite emptySprite;
		public int rotorIndex;
		BBSlotGameController _BBSlotGameController;
		AudioSource aSource;

		Transform[] coinsSpawnPositions = new Transform[3];

		bool stoppedManually;
		BBSlotGameController.RotorBehaviourData currentData;
		public bool useFakeExtract;
		public int toExtractFakeValue;

		public RawImage ImagePersonalBottom;
		public RawImage ImagePersonalTop;

		/// <summary>
		/// The stop button disables itself and sets the target index at once, as rollingPhase_3
		/// would later; the hold button does nothing here.
		/// </summary>
		void gotButtonClick(GameObject _go)
		{
			switch (_go.name)
			{
				case "ButtonStopOnSlot":
				{
					BBStaticCommon.setButton(_go, false);
					Debug.Log ("ButtonStopOnSlot ----->> : " + currentData.stopOnIdx);
					if (useFakeExtract) 
					{
						gameObject.GetComponentInChildren <BBPosReceiverTrigger> ().stopOnIdx = toExtractFakeValue;
					}
					else {
						this.gameObject.GetComponentInChildren <BBPosReceiverTrigger> ().stopOnIdx = currentData.stopOnIdx;
					}
					break;
				}
				case "ButtonHoldOnSlot":
				{
					break;
				}
			}
		}

		// Use this for initialization
		void Start()
		{ 

			for (int i = 0; i < coinsSpawnPositions.Length; i++) {
				coinsSpawnPositions [i] = transform.Find ("PaySpawnCoins/PaySpawnCoinsPos_" + i.ToString ());
			}



			// Takes the part after the first underscore, so "Rotor_2" gives 2; a name without an
			// underscore or a number there throws.
			string[] _split = gameObject.name.Split('_');
			rotorIndex = int.Parse(_split[1]);
			aSource = GetComponent<AudioSource>();
			_BBSlotGameController = GameObject.FindGameObjectWithTag("GameController").GetComponent <BBSlotGameController>();



			// This must run first because it fills imagesList, which the sizing and sprite steps
			// below use.
			setAllBaseImages();
			if (setAllImageAtSameDimensionAtStart){
				// Every image gets the first configured size.
				imageSize = _rotorData.imagesSize[0];
				setAllImagesAtSameSize(imageSize, true);
			}


			setAllSprites();

			GameObject pB;
			GameObject p = transform.Find ("BBSlot/Canvas/ButtonStopOnSlot").gameObject;
			pB = transform.Find ("BBSlot/Canvas/ButtonHoldOnSlot").gameObject;
			BBStaticCommon.setButton(p, false);
			BBStaticCommon.setButton(pB, false);

			pB = transform.Find ("BBSlot/Canvas/ButtonHoldCleanOnSlot").gameObject;
			BBStaticCommon.setButton(pB, false);

			if (_rotorData.personalImageAbove != null) {
				ImagePersonalTop.texture = _rotorData.personalImageAbove;
			}

			if (_rotorData.personalImageBelow != null) {
				ImagePersonalBottom.texture = _rotorData.personalImageBelow;
			}



		}





		void FixedUpdate()
		{
		}

		public void gotStopRotor(){
			// Cancels any rolling phases still pending, so an early stop isn't overridden by a
			// later speed or index change.
			CancelInvoke ();
			_ani.enabled = false;
			_ani.speed = 0;

			// The stored index must lie within imagesList; it is cleared to -1 right after so the
			// next spin starts without a target.
			_BBSlotGameController.gotResultData (rotorIndex, 
				imagesList [gameObject.GetComponentInChildren <BBPosReceiverTrigger> ().stopOnIdx].sprite.texture.name);
			gameObject.GetComponentInChildren <BBPosReceiverTrigger> ().stopOnIdx = -1;
			aSource.loop = false;
			aSource.clip = _BBSlotGameController.gameObject.GetComponent<BBSoundController>().Roll_stop;
			aSource.volume = 1f;
			aSource.Play();
		}

		public void setAllImagesAtSameSize(Vector2 _size, bool setAll){
			if (setAll) {

				foreach (Image imgItem in imagesList) {
					imgItem.rectTransform.sizeDelta = _size;
				}
			} 
			else {
				for (int i = 0; i < imagesList.Length; i++) {
					// imagesSize needs at least as many entries as imagesList.
					imagesList [i].rectTransform.sizeDelta = _rotorData.imagesSize[i];
				}
			}


		}

		void setAllBaseImages(){
			Color _tempColor = GameObject.FindGameObjectWithTag("GameController").GetComponent <BBSlotGameController>().completeSlotMachineData.rotorColor;
			for (int i = 0; i < imagesList.Length; i++) {
				imagesList[i] = transform.Find("SlotRotor/"+ i.ToString() +"/Canvas/Image").GetComponent<Image> ();
				// sharedMaterial changes the material asset itself, so every renderer sharing it
				// takes this color.
				transform.Find("SlotRotor/"+ i.ToString()).GetComponent<MeshRenderer> ().sharedMaterial.color = _tempColor;
			}

			if (GameObject.FindGameObjectWithTag("GameController").GetComponent<BBSlotGameController>().isMobileNoSlotModel) {
				transform.Find ("BackGroundFakeRotor").GetComponent<MeshRenderer> ().sharedMaterial.color = _tempColor;
			}



		}

		void setAllSprites(){
			for (int i = 0; i < imagesList.Length; i++) {
				if (_rotorData.spritesList [i] == null) {
					imagesList [i].sprite = emptySprite;
					// Slots without a sprite shrink to 2 by 2 so they are barely visible.
					imagesList [i].rectTransform.sizeDelta = new Vector2 (2, 2);
				} else {
					imagesList [i].sprite = _rotorData.spritesList [i];
				}
			}
		}

		public IEnumerator activateRotor(BBSlotGameController.RotorBehaviourData data){
			currentData = data;
			// In poker games a rotor flagged wantStopRotor does not spin at all.
			if (_BBSlotGameController.completeSlotMachineData.isPokerSlotGame) {
				if (currentData.wantStopRotor ==  true) {
					yield break;
				}
			} 

			GameObject p = transform.Find ("BBSlot/Canvas/ButtonStopOnSlot").gameObject;
			BBStaticCommon.setButton(p, true);

			aSource.clip = _BBSlotGameController.gameObject.GetComponent<BBSoundController>().rolling;
			aSource.loop = true;
			aSource.volume = 0.5f;
			aSource.Play ();
			_ani.enabled = true;
			_ani.speed = data.spinPhase2Speed;
			// With a total of 9 s, phase 1 runs at 3 s, phase 2 at 6 s and phase 3 at 9 s. The
			// speed fields are applied in the order phase 2, phase 1, phase 0.
			Invoke ("rollingPhase_1", data.totalMaxRotationTimeInSec/3f);
			Invoke ("rollingPhase_2", (data.totalMaxRotationTimeInSec/3f)*2);
			Invoke ("rollingPhase_3", data.totalMaxRotationTimeInSec);
			yield break;
		}

		void rollingPhase_1(){
			aSource.pitch = 0.95f;
			_ani.speed = currentData.spinPhase1Speed;
		}

		void rollingPhase_2(){
			aSource.pitch = 0.9f;
			_ani.speed = currentData.spinPhase0Speed;
		}

		void rollingPhase_3(){
			aSource.pitch = 0.85f;
			// Only sets a target when stoppedManually is false.
			if (!stoppedManually) {
				if (useFakeExtract) 
				{
					gameObject.GetComponentInChildren <BBPosReceiverTrigger> ().stopOnIdx = toExtractFakeValue;
				}
				else {
					this.gameObject.GetComponentInChildren <BBPosReceiverTrigger> ().stopOnIdx = currentData.stopOnIdx;
				}
			}

		}


		public IEnumerator executeEjectCoins(GameObject coin, int numberToEject, float timeRate){
			for (int i = 0; i < numberToEject; i++) 
			{
				// The integer overload excludes the upper bound, so 0 to 2 picks any of the three
				// spawn points.
				int pos = UnityEngine.Random.Range (0, coinsSpawnPositions.Length);
				GameObject _coin = Instantiate (coin, coinsSpawnPositions [pos].position, coin.transform.rotation);
				// Each coin is removed 6 s after it spawns, whatever happens to it.
				Destroy (_coin, 6f);
				yield return new WaitForSeconds (timeRate);
			}
		}
	}

}
