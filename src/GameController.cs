using System;
#if UNITY_EDITOR
using UnityEditor;
#endif
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameController : MonoBehaviour {

	Block 	_blockSelected;
    GameObject _gridTouch;

	StateManager _stateManager;

	GameMenuController	_gameMenuController;

	GameObject _cameraYaw;
	GameObject _cameraPitch;

	HintsContainer _hintsContainer;

	// Use this for initialization
	void Start () {
        _gridTouch = GameObject.Find(GameValue.gridTouch);
		_gameMenuController = GameObject.Find(GameValue.gameMenuController).GetComponent<GameMenuController>();

        _cameraYaw = GameObject.Find(GameValue.cameraYaw);
        _cameraPitch = GameObject.Find(GameValue.cameraPitch);

		_hintsContainer = GetComponentInChildren<HintsContainer>();

		_stateManager = new StateManager();
		_stateManager.RegisterState((int)GameValue.GAME_STATE.GAME_STATE_PLAY, new StateGamePlay(this));
		_stateManager.RegisterState((int)GameValue.GAME_STATE.GAME_STATE_PAUSE, new State());
		_stateManager.RegisterState((int)GameValue.GAME_STATE.GAME_STATE_END, new StateGameEnd(this));
		_stateManager.SetState((int)GameValue.GAME_STATE.GAME_STATE_PLAY);
	}

	public HintsContainer GetHintsContainer() {
		return _hintsContainer;
	}

	// Update is called once per frame
	void Update () {
		_stateManager.OnThink();
	}

	public void SetState(int state) {
		_stateManager.SetState(state);
	}

	public class StateGameEnd : State {

		GameController _controller;

		public StateGameEnd(MonoBehaviour targetObject) {
			_controller = (GameController)targetObject;
		}

		public override void OnEnter() {
            string currentSceneName = _controller.gameObject.scene.name;
            int currentSceneNumber = int.Parse(currentSceneName.Replace("Level", string.Empty));
            int currentLevel = currentSceneNumber % 100;
            int currentChapter = (currentSceneNumber - currentLevel) / 100;
            int nextLevel = currentLevel + 1;
            int nextChapter = currentChapter;

            if(nextLevel > GameValue.levelNumberInChapter) {
                PlayGamesManager.Instance.UnlockAchievement(GameValue.achievementChapter[currentChapter]);
				nextLevel = 1;
                nextChapter = currentChapter + 1;
            }

			PlayerPrefs.SetInt(currentSceneName, 1);
			PlayerPrefs.SetInt("Chapter" + nextChapter.ToString("D2"), 0); // unlock next chapter
			string nextSceneName = "Level" + nextChapter.ToString("D2") + nextLevel.ToString("D2");
            if(!PlayerPrefs.HasKey(nextSceneName)) {
                PlayerPrefs.SetInt(nextSceneName, 0); // unlock next level
				int levelCompleted = PlayerPrefs.GetInt("LevelCompleted");
				++levelCompleted;
				PlayerPrefs.SetInt("LevelCompleted", levelCompleted);
				
				PlayGamesManager.Instance.PostLeaderboard("LEADERBOARD_ID_LEVELS", levelCompleted);
            }
			PlayerPrefs.Save();

			PlayGamesManager.Instance.UnlockAchievement("ACHIEVEMENT_ID_LEVEL_SOLVED");
        }
	}

	public class StateGamePlay : State {

		GameController _controller;

		Vector3 _touchPoint;
		Vector3 _blockInitialPosition;

        Block _blockLastSelected;
		float _timerDoubleTap;
		float _timerHold;

		Quaternion _initialCameraYawRotation;
		Quaternion _initialCameraPitchRotation;

		bool _deadZoneLock;

		Joystick _joystick;

		public StateGamePlay(MonoBehaviour targetObject) {
			_controller = (GameController)targetObject;
		}

		public override void OnEnter() {
			_timerDoubleTap = 0.0f;
			_timerHold = 0.0f;

			_deadZoneLock = true;

            _joystick = new Joystick();
			_joystick.Setup();
        }

		public override void OnThink() {
			UpdateInputMode1();
		}

		public override void OnExit() {
			if(_controller._blockSelected) {
				_controller._blockSelected.SetSelected(false);
			}
			_controller._blockSelected = null;
			
		}

        void UpdateInputMode1() 
		{
            if(_timerDoubleTap > 0) 
			{
                _timerDoubleTap -= Time.deltaTime;
            }

			if(Input.GetButtonDown("Fire1")) 
			{
				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				RaycastHit raycastHit;
                int layerMask = 256;
                Block block = null;
                if(Physics.Raycast(ray, out raycastHit, Mathf.Infinity, layerMask)) 
				{
                    block = raycastHit.collider.gameObject.GetComponentInParent<Block>();
                }

                if(block) 
				{
					_controller._blockSelected = block;
					Vector3 hit = raycastHit.point;
					Vector3 gridTouchPosition = _controller._gridTouch.transform.position;
					_controller._gridTouch.transform.position = new Vector3(gridTouchPosition.x, hit.y, gridTouchPosition.z);

                    _touchPoint = (hit - _controller._blockSelected.gameObject.transform.position);

                    _controller._blockSelected.SetSelected(true);
                }
                else 
				{
                    UpdateCameraOnTouchDown();
                }
            }
			else if(Input.GetButtonUp("Fire1")) 
			{
                if(_controller._blockSelected)
				{
                    _controller._blockSelected.SetSelected(false);

                    UpdateBlockOnTouchUp();
                }
				else 
				{
                    UpdateCameraOnTouchUp();
                }
                _controller._blockSelected = null;
            }
			else if(Input.GetButton("Fire1")) 
			{
                if(_controller._blockSelected) 
				{
                    // Set the position of raycast and its origin, to align the block with the touch position
                    Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                    RaycastHit raycastHit;
                    int layerMask = 1024; // for safety measure
                    if(Physics.Raycast(ray, out raycastHit, Mathf.Infinity, layerMask)) 
					{
                        Vector3 touchOrigin = raycastHit.point - _touchPoint;
                        ray.origin = new Vector3(touchOrigin.x, raycastHit.point.y, touchOrigin.z);
                        ray.direction = new Vector3(0.0f, -1.0f, 0.0f);

						layerMask = 512;
						if(Physics.Raycast(ray, out raycastHit, Mathf.Infinity, layerMask)) 
						{
							Vector3 localHit = raycastHit.collider.gameObject.transform.InverseTransformPoint(raycastHit.point);
							Vector3 adjustedLocalHit = new Vector3(localHit.x * raycastHit.collider.gameObject.transform.localScale.x, 0, localHit.y * raycastHit.collider.gameObject.transform.localScale.y);

							// adjust the local coordinate on 3d       
							adjustedLocalHit.x = Mathf.Ceil (adjustedLocalHit.x);
							adjustedLocalHit.z = Mathf.Ceil (adjustedLocalHit.z);

							// counter the ceiling offset
							adjustedLocalHit.x -= 0.5f;
							adjustedLocalHit.z -= 0.5f;

							Vector3 dragValue = (adjustedLocalHit - _controller._blockSelected.gameObject.transform.localPosition);
							dragValue = new Vector3(Mathf.Clamp(dragValue.x, -1, 1), Mathf.Clamp(dragValue.y, -1, 1), Mathf.Clamp(dragValue.z, -1, 1));
							if(!Mathf.Approximately(Mathf.Abs(dragValue.x), Mathf.Abs(dragValue.z)))
								_controller._blockSelected.DragTo(dragValue, false);
						}
                    }
                }
                else 
				{
                    UpdateCameraOnTouchMove();
				}
            }
        }

        void UpdateBlockOnTouchUp()
        {
            if(_blockLastSelected == _controller._blockSelected && _timerDoubleTap > 0.0f)
            { // double tap
                _blockLastSelected.Rotate(1, false);
                _timerDoubleTap = 0;

                _blockLastSelected = _controller._blockSelected;
            }
            else
            { // first tap
                _timerDoubleTap = GameValue.timerDoubleTap;

                _blockLastSelected = _controller._blockSelected;
            }
        }

		void UpdateCameraOnTouchDown() {
			_initialCameraYawRotation = _controller._cameraYaw.transform.localRotation;
			_initialCameraPitchRotation = _controller._cameraPitch.transform.localRotation;
			_touchPoint = Input.mousePosition;	
		}

		void UpdateCameraOnTouchMove() {
			// verify if deadzone has been passed
			if(_deadZoneLock) {
				Vector3 displacement = (Input.mousePosition - _touchPoint);
				float shorterSide = Mathf.Min(Screen.width, Screen.height);
				float longerDistance = Mathf.Max(Mathf.Abs(displacement.x), Mathf.Abs(displacement.y));
				float displPercent = longerDistance / shorterSide;
				if(displPercent > GameValue.cameraDeadZone)
				{
					UpdateCameraOnTouchDown();
					_deadZoneLock = false;
				}
			}
			else {
				Vector3 displacement = (Input.mousePosition - _touchPoint);
				Vector3 yawEulerAngle = (_initialCameraYawRotation * Quaternion.Euler(0, displacement.x * 0.2f, 0)).eulerAngles;
				Vector3 pitchEulerAngle = (_initialCameraPitchRotation * Quaternion.Euler(-displacement.y * 0.2f, 0, 0)).eulerAngles;


				float yaw = yawEulerAngle.y;
				float pitch = pitchEulerAngle.x;
				if(yawEulerAngle.y < GameValue.cameraYawMin) {
					yaw = GameValue.cameraYawMin;
					_initialCameraYawRotation = _controller._cameraYaw.transform.localRotation;
					_touchPoint = new Vector2(Input.mousePosition.x, _touchPoint.y);
				} else if(yawEulerAngle.y > GameValue.cameraYawMax) {
					yaw = GameValue.cameraYawMax;
					_initialCameraYawRotation = _controller._cameraYaw.transform.localRotation;
					_touchPoint = new Vector2(Input.mousePosition.x, _touchPoint.y);
				}

				if(pitchEulerAngle.x < GameValue.cameraPitchMin) {
					pitch = GameValue.cameraPitchMin;
					_initialCameraPitchRotation = _controller._cameraPitch.transform.localRotation;
					_touchPoint = new Vector2(_touchPoint.x, Input.mousePosition.y);
				} else if(pitchEulerAngle.x > GameValue.cameraPitchMax) {
					pitch = GameValue.cameraPitchMax;
					_initialCameraPitchRotation = _controller._cameraPitch.transform.localRotation;
					_touchPoint = new Vector2(_touchPoint.x, Input.mousePosition.y);
				}

				// Limit camera movement to prevent view that's behind the camera
				_controller._cameraYaw.transform.localRotation = Quaternion.Euler(new Vector3(yawEulerAngle.x, yaw, yawEulerAngle.z));
				_controller._cameraPitch.transform.localRotation = Quaternion.Euler(new Vector3(pitch, pitchEulerAngle.y, pitchEulerAngle.z));
			}
		}

		void UpdateCameraOnTouchUp() {
			_deadZoneLock = true;
		}
	}
}
