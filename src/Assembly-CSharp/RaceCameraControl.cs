/*
 * Sequences the race cameras. Awake turns every camera off, and PlayCameras schedules one
 * SwitchIntroCamera timer per intro entry. index counts the intro cameras shown, so index - 1 is
 * the current one, and the CountdownStarted, AfterDelay and DisableAnim paths need index > 0.
 * After the intro, StartChasingMainCam hides the current intro camera and a CameraLerper blends
 * from it to the standard RaceCamera. During play the switch methods move between the standard,
 * close and end cameras, each guarded so repeated calls do nothing.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class RaceCameraControl : MonoBehaviour
{
	private void Awake()
	{
		for (int i = 0; i < this.introCameras.Length; i++)
		{
			this.introCameras[i].SetActive(false);
		}
		this.standardCamera.SetActive(false);
		if (this.endCamera)
		{
			this.endCamera.SetActive(false);
		}
		if (this.altEndCamera)
		{
			this.altEndCamera.SetActive(false);
		}
	}

	private void Start()
	{
		this.standardCamera.Init();
		if (this.standardCloseCamera)
		{
			this.standardCloseCamera.SetActive(false);
		}
	}

	public void SetupStartCam(Vector3 startPos)
	{
		if (!this.startPivot)
		{
			this.startPivot = base.transform.Find("StartPivot");
		}
		this.startPivot.SetPositionXZ(startPos);
	}

	public void SetStartChaseMult(float mult)
	{
		this.startChaseMultiplier = mult;
	}

	public void SetupEndCam(Transform target, float endCoord)
	{
	}

	public void PlayCameras()
	{
		for (int i = 0; i < this.introCameras.Length; i++)
		{
			// Every timer calls the same method, which shows the next camera in array order, so
			// the nth timer to fire shows camera n whichever entry's time scheduled it.
			this.Invoke(new MonoBehExtensions.Task(this.SwitchIntroCamera), this.introCameras[i].time);
		}
	}

	private void SwitchIntroCamera()
	{
		if (this.index > 0)
		{
			this.introCameras[this.index - 1].SetActive(false);
		}
		this.introCameras[this.index].SetActive(true);
		// An intro camera with negative depth reports the intro as finished when it becomes
		// active.
		if (this.introCameras[this.index].camera.depth < 0f)
		{
			this.IntroAnimFinished();
		}
		this.index++;
	}

	public void RaceWillStart()
	{
	}

	public void IntroAnimFinished()
	{
		this.control.IntroCamerasFinished();
		if (this.lightObject)
		{
			this.lightObject.SetActive(true);
		}
	}

	public void StartCameraEnded()
	{
		this.standardCamera.SetActive(true);
		// Cancels every pending Invoke on this component, including leftover intro switches and a
		// pending AfterDelay.
		base.CancelInvoke();
	}

	public void CountdownStarted()
	{
		Camera camera = this.introCameras[this.index - 1].camera;
		Animator animator = camera.GetComponentInParent<Animator>();
		if (!animator)
		{
			animator = camera.GetComponent<Animator>();
		}
		if (animator)
		{
			animator.SetTrigger(this.revCameraTriggerName);
		}
	}

	public void StartChasingMainCam()
	{
		// The delay is scaled by SetStartChaseMult; with delay 1 and multiplier 0.5 it fires after
		// 0.5 s.
		this.Invoke(new MonoBehExtensions.Task(this.AfterDelay), this.mainCamChaseDelay * this.startChaseMultiplier);
	}

	private void AfterDelay()
	{
		Camera camera = this.introCameras[this.index - 1].camera;
		this.introCameras[this.index - 1].SetActive(false);
		SteadyCam component = camera.GetComponent<SteadyCam>();
		if (component)
		{
			// Its SteadyCam is turned off before its camera becomes the blend's start point.
			component.enabled = false;
		}
		// Each call adds a new CameraLerper; when it completes, ChasingMainCamFinished enables the
		// standard camera.
		CameraLerper cameraLerper = base.gameObject.AddComponent<CameraLerper>();
		cameraLerper.StartLerping(camera, this.standardCamera.cam, this.mainCamChaseTime * this.startChaseMultiplier, new Action(this.ChasingMainCamFinished), this.mainCamChaseCurve, this.mainCamChaseRotationCurve, this.mainCamEaseCurve);
	}

	private void DisableAnim()
	{
		Animator animator = this.introCameras[this.index - 1].camera.GetComponent<Animator>();
		if (!animator)
		{
			animator = this.introCameras[this.index - 1].camera.GetComponentInParent<Animator>();
		}
		if (animator)
		{
			animator.enabled = false;
		}
	}

	private void ChasingMainCamFinished()
	{
		this.SwitchToStandardCam();
	}

	public void SkipIntroCams()
	{
		// Only the pending intro switches are cancelled. index jumps to Length so that index - 1
		// refers to the last camera, which is shown.
		this.CancelInvoke(new MonoBehExtensions.Task(this.SwitchIntroCamera));
		if (this.index > 0)
		{
			this.introCameras[this.index - 1].SetActive(false);
		}
		this.introCameras[this.introCameras.Length - 1].SetActive(true);
		this.index = this.introCameras.Length;
		this.IntroAnimFinished();
	}

	public void SwitchToStandardCam()
	{
		if (!this.standardCamera.IsActive())
		{
			this.standardCamera.SetActive(true);
			if (this.standardCloseCamera)
			{
				this.standardCloseCamera.SetActive(false);
			}
		}
	}

	public void SwitchToStandardCloseCam()
	{
		// Requires standardCloseCamera to be assigned.
		if (!this.standardCloseCamera.IsActive())
		{
			this.standardCamera.SetActive(false);
			this.standardCloseCamera.SetActive(true);
		}
	}

	public void SwitchToEndCam()
	{
		if (this.endCamera && !this.endCamera.IsActive())
		{
			this.standardCamera.SetActive(false);
			if (this.standardCloseCamera)
			{
				this.standardCloseCamera.SetActive(false);
			}
			this.endCamera.SetActive(true);
			// The forced time scale holds only until the end camera's LateUpdate writes its own
			// timeScale field.
			this.endCamera.ForceTimescale();
		}
	}

	public void SwitchToAltEndCam()
	{
		if (this.altEndCamera && !this.altEndCamera.IsActive())
		{
			this.standardCamera.SetActive(false);
			if (this.standardCloseCamera)
			{
				this.standardCloseCamera.SetActive(false);
			}
			this.altEndCamera.SetActive(true);
			return;
		}
		// Reached when altEndCamera is missing or already active; the standard camera then spawns
		// a coasting clone instead.
		this.standardCamera.SetActive(false);
		if (this.standardCloseCamera)
		{
			this.standardCloseCamera.SetActive(false);
		}
		this.standardCamera.SpawnEndCamera();
	}

	public Camera GetBadgeCamera()
	{
		// With a single intro camera the main camera is returned; otherwise the last intro camera
		// is.
		if (this.introCameras.Length == 1)
		{
			return Camera.main;
		}
		return this.introCameras[this.introCameras.Length - 1].camera;
	}

	private string GetTag()
	{
		return "[RaceCameras] ";
	}

	public float endCameraDistance = 10f;

	public float endCameraDistanceDelta = 5f;

	public RaceControl control;

	public RaceCameraControl.CameraWithTime[] introCameras;

	private int index;

	public RaceCamera standardCamera;

	public RaceCamera standardCloseCamera;

	public RaceEndCamera endCamera;

	public RaceEndCamera altEndCamera;

	public float mainCamChaseDelay = 1f;

	public float endCameraSoloDistance;

	public string revCameraTriggerName;

	public AnimationCurve mainCamChaseCurve;

	public AnimationCurve mainCamChaseRotationCurve;

	public AnimationCurve mainCamEaseCurve;

	public float mainCamChaseTime = 1f;

	public Transform startPivot;

	public GameObject lightObject;

	private float startChaseMultiplier = 1f;

	[Serializable]
	public class CameraWithTime
	{
		public GameObject cameraRoot;

		public Camera camera;

		public float time;

		public void SetActive(bool active)
		{
			// Toggles cameraRoot when one is set, otherwise the camera's own object.
			if (!this.cameraRoot)
			{
				this.camera.gameObject.SetActive(active);
				return;
			}
			this.cameraRoot.SetActive(active);
		}
	}
}
