using System;
using DG.Tweening;
using UnityEngine;

// Token: 0x020001C9 RID: 457
public class RaceCameraControl : MonoBehaviour
{
	// Token: 0x06000D71 RID: 3441 RVA: 0x00042010 File Offset: 0x00040410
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

	// Token: 0x06000D72 RID: 3442 RVA: 0x00011C2F File Offset: 0x0000FE2F
	private void Start()
	{
		this.standardCamera.Init();
		if (this.standardCloseCamera)
		{
			this.standardCloseCamera.SetActive(false);
		}
	}

	// Token: 0x06000D73 RID: 3443 RVA: 0x00011C54 File Offset: 0x0000FE54
	public void SetupStartCam(Vector3 startPos)
	{
		if (!this.startPivot)
		{
			this.startPivot = base.transform.Find("StartPivot");
		}
		this.startPivot.SetPositionXZ(startPos);
	}

	// Token: 0x06000D74 RID: 3444 RVA: 0x00011C80 File Offset: 0x0000FE80
	public void SetStartChaseMult(float mult)
	{
		this.startChaseMultiplier = mult;
	}

	// Token: 0x06000D75 RID: 3445 RVA: 0x0001383F File Offset: 0x00011A3F
	public void SetupEndCam(Transform target, float endCoord)
	{
	}

	// Token: 0x06000D76 RID: 3446 RVA: 0x000420B0 File Offset: 0x000404B0
	public void PlayCameras()
	{
		for (int i = 0; i < this.introCameras.Length; i++)
		{
			this.Invoke(new MonoBehExtensions.Task(this.SwitchIntroCamera), this.introCameras[i].time);
		}
	}

	// Token: 0x06000D77 RID: 3447 RVA: 0x000420F0 File Offset: 0x000404F0
	private void SwitchIntroCamera()
	{
		if (this.index > 0)
		{
			this.introCameras[this.index - 1].SetActive(false);
		}
		this.introCameras[this.index].SetActive(true);
		if (this.introCameras[this.index].camera.depth < 0f)
		{
			this.IntroAnimFinished();
		}
		this.index++;
	}

	// Token: 0x06000D78 RID: 3448 RVA: 0x0001383F File Offset: 0x00011A3F
	public void RaceWillStart()
	{
	}

	// Token: 0x06000D79 RID: 3449 RVA: 0x00011C89 File Offset: 0x0000FE89
	public void IntroAnimFinished()
	{
		this.control.IntroCamerasFinished();
		if (this.lightObject)
		{
			this.lightObject.SetActive(true);
		}
	}

	// Token: 0x06000D7A RID: 3450 RVA: 0x00011CB0 File Offset: 0x0000FEB0
	public void StartCameraEnded()
	{
		this.standardCamera.SetActive(true);
		base.CancelInvoke();
	}

	// Token: 0x06000D7B RID: 3451 RVA: 0x0004218C File Offset: 0x0004058C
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

	// Token: 0x06000D7C RID: 3452 RVA: 0x00011CC3 File Offset: 0x0000FEC3
	public void StartChasingMainCam()
	{
		this.Invoke(new MonoBehExtensions.Task(this.AfterDelay), this.mainCamChaseDelay * this.startChaseMultiplier);
	}

	// Token: 0x06000D7D RID: 3453 RVA: 0x000421E4 File Offset: 0x000405E4
	private void AfterDelay()
	{
		Camera camera = this.introCameras[this.index - 1].camera;
		this.introCameras[this.index - 1].SetActive(false);
		SteadyCam component = camera.GetComponent<SteadyCam>();
		if (component)
		{
			component.enabled = false;
		}
		CameraLerper cameraLerper = base.gameObject.AddComponent<CameraLerper>();
		cameraLerper.StartLerping(camera, this.standardCamera.cam, this.mainCamChaseTime * this.startChaseMultiplier, new Action(this.ChasingMainCamFinished), this.mainCamChaseCurve, this.mainCamChaseRotationCurve, this.mainCamEaseCurve);
	}

	// Token: 0x06000D7E RID: 3454 RVA: 0x00042280 File Offset: 0x00040680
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

	// Token: 0x06000D7F RID: 3455 RVA: 0x00011CE1 File Offset: 0x0000FEE1
	private void ChasingMainCamFinished()
	{
		this.SwitchToStandardCam();
	}

	// Token: 0x06000D80 RID: 3456 RVA: 0x000422EC File Offset: 0x000406EC
	public void SkipIntroCams()
	{
		this.CancelInvoke(new MonoBehExtensions.Task(this.SwitchIntroCamera));
		if (this.index > 0)
		{
			this.introCameras[this.index - 1].SetActive(false);
		}
		this.introCameras[this.introCameras.Length - 1].SetActive(true);
		this.index = this.introCameras.Length;
		this.IntroAnimFinished();
	}

	// Token: 0x06000D81 RID: 3457 RVA: 0x00011CE9 File Offset: 0x0000FEE9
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

	// Token: 0x06000D82 RID: 3458 RVA: 0x00011D0F File Offset: 0x0000FF0F
	public void SwitchToStandardCloseCam()
	{
		if (!this.standardCloseCamera.IsActive())
		{
			this.standardCamera.SetActive(false);
			this.standardCloseCamera.SetActive(true);
		}
	}

	// Token: 0x06000D83 RID: 3459 RVA: 0x00042358 File Offset: 0x00040758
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
			this.endCamera.ForceTimescale();
		}
	}

	// Token: 0x06000D84 RID: 3460 RVA: 0x000423C8 File Offset: 0x000407C8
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
		this.standardCamera.SetActive(false);
		if (this.standardCloseCamera)
		{
			this.standardCloseCamera.SetActive(false);
		}
		this.standardCamera.SpawnEndCamera();
	}

	// Token: 0x06000D85 RID: 3461 RVA: 0x00011D3A File Offset: 0x0000FF3A
	public Camera GetBadgeCamera()
	{
		if (this.introCameras.Length == 1)
		{
			return Camera.main;
		}
		return this.introCameras[this.introCameras.Length - 1].camera;
	}

	// Token: 0x06000D86 RID: 3462 RVA: 0x00002CAB File Offset: 0x00000EAB
	private string GetTag()
	{
		return "[RaceCameras] ";
	}

	// Token: 0x04000A1E RID: 2590
	public float endCameraDistance = 10f;

	// Token: 0x04000A1F RID: 2591
	public float endCameraDistanceDelta = 5f;

	// Token: 0x04000A20 RID: 2592
	public RaceControl control;

	// Token: 0x04000A21 RID: 2593
	public RaceCameraControl.CameraWithTime[] introCameras;

	// Token: 0x04000A22 RID: 2594
	private int index;

	// Token: 0x04000A23 RID: 2595
	public RaceCamera standardCamera;

	// Token: 0x04000A24 RID: 2596
	public RaceCamera standardCloseCamera;

	// Token: 0x04000A25 RID: 2597
	public RaceEndCamera endCamera;

	// Token: 0x04000A26 RID: 2598
	public RaceEndCamera altEndCamera;

	// Token: 0x04000A27 RID: 2599
	public float mainCamChaseDelay = 1f;

	// Token: 0x04000A28 RID: 2600
	public float endCameraSoloDistance;

	// Token: 0x04000A29 RID: 2601
	public string revCameraTriggerName;

	// Token: 0x04000A2A RID: 2602
	public AnimationCurve mainCamChaseCurve;

	// Token: 0x04000A2B RID: 2603
	public AnimationCurve mainCamChaseRotationCurve;

	// Token: 0x04000A2C RID: 2604
	public AnimationCurve mainCamEaseCurve;

	// Token: 0x04000A2D RID: 2605
	public float mainCamChaseTime = 1f;

	// Token: 0x04000A2E RID: 2606
	public Transform startPivot;

	// Token: 0x04000A2F RID: 2607
	public GameObject lightObject;

	// Token: 0x04000A30 RID: 2608
	private float startChaseMultiplier = 1f;

	// Token: 0x020001CA RID: 458
	[Serializable]
	public class CameraWithTime
	{
		// Token: 0x04000A31 RID: 2609
		public GameObject cameraRoot;

		// Token: 0x04000A32 RID: 2610
		public Camera camera;

		// Token: 0x04000A33 RID: 2611
		public float time;

		// Token: 0x06000D89 RID: 3465 RVA: 0x00011D89 File Offset: 0x0000FF89
		public void SetActive(bool active)
		{
			if (!this.cameraRoot)
			{
				this.camera.gameObject.SetActive(active);
				return;
			}
			this.cameraRoot.SetActive(active);
		}
	}
}
