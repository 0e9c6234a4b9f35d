using System;
using UnityEngine;

// Token: 0x020001F4 RID: 500
public class RaceEndCamera : MonoBehaviour
{
	// Token: 0x06000E83 RID: 3715 RVA: 0x00012779 File Offset: 0x00010979
	private void Start()
	{
		this.anim[this.clipName].speed = 0f;
		base.transform.SetLocalPositionZ(this.end.position.z);
		if (!this.ui)
		{
			this.ui = UnityEngine.Object.FindObjectOfType<RaceUI>();
		}
		this.Animate();
	}

	// Token: 0x06000E84 RID: 3716 RVA: 0x000127B9 File Offset: 0x000109B9
	public float GetDistance(Transform car)
	{
		return Mathf.Clamp(this.end.position.z + this.endOffset - car.position.z, -this.minDistance, this.maxDistance);
	}

	// Token: 0x06000E85 RID: 3717 RVA: 0x000127F1 File Offset: 0x000109F1
	private void Update()
	{
		this.Animate();
	}

	// Token: 0x06000E86 RID: 3718 RVA: 0x000127F9 File Offset: 0x000109F9
	private void LateUpdate()
	{
		Time.timeScale = this.timeScale;
	}

	// Token: 0x06000E87 RID: 3719 RVA: 0x00045C20 File Offset: 0x00044020
	private void Animate()
	{
		if (!this.target)
		{
			this.target = (this.playerOnly ? this.player : ((this.player.position.z < this.opponent.position.z) ? this.player : this.opponent));
		}
		float distance = this.GetDistance(this.target);
		float num = (distance <= 0f) ? (distance / this.minDistance) : (distance / this.maxDistance);
		num /= 2f;
		num += 0.5f;
		this.currentProgress = num;
		float time = 0f;
		if (this.currentProgress <= 0.5f)
		{
			time = Mathf.Lerp(this.timeMin, this.timeMid, this.currentProgress / 0.5f);
		}
		else
		{
			time = Mathf.Lerp(this.timeMid, this.timeEnd, (this.currentProgress - 0.5f) / 0.5f);
		}
		if (this.playFade && !this.fadePlayed)
		{
			this.fadePlayed = true;
			this.FadeOut(this.fadeTime);
		}
		this.anim[this.clipName].time = time;
		this.anim.Play(this.clipName);
	}

	// Token: 0x06000E88 RID: 3720 RVA: 0x00012809 File Offset: 0x00010A09
	public void Flash(float time)
	{
		if (this.ui)
		{
			this.ui.Flash(time);
		}
	}

	// Token: 0x06000E89 RID: 3721 RVA: 0x00012828 File Offset: 0x00010A28
	public void FadeOut(float time)
	{
		if (this.ui)
		{
			this.ui.FadeOut(time);
		}
	}

	// Token: 0x06000E8A RID: 3722 RVA: 0x00012847 File Offset: 0x00010A47
	public void ForceTimescale()
	{
		Time.timeScale = 0.1733f;
	}

	// Token: 0x06000E8B RID: 3723 RVA: 0x00012853 File Offset: 0x00010A53
	public bool IsActive()
	{
		return base.gameObject.activeSelf;
	}

	// Token: 0x06000E8C RID: 3724 RVA: 0x00012860 File Offset: 0x00010A60
	public void SetActive(bool active)
	{
		base.gameObject.SetActive(active);
	}

	// Token: 0x04000AD5 RID: 2773
	public Camera cam;

	// Token: 0x04000AD6 RID: 2774
	public Animation anim;

	// Token: 0x04000AD7 RID: 2775
	public string clipName;

	// Token: 0x04000AD8 RID: 2776
	public float minDistance;

	// Token: 0x04000AD9 RID: 2777
	public float maxDistance;

	// Token: 0x04000ADA RID: 2778
	public float timeMin;

	// Token: 0x04000ADB RID: 2779
	public float timeMid;

	// Token: 0x04000ADC RID: 2780
	public float timeEnd;

	// Token: 0x04000ADD RID: 2781
	public Transform player;

	// Token: 0x04000ADE RID: 2782
	public Transform opponent;

	// Token: 0x04000ADF RID: 2783
	public Transform end;

	// Token: 0x04000AE0 RID: 2784
	public bool playerOnly;

	// Token: 0x04000AE1 RID: 2785
	private Transform target;

	// Token: 0x04000AE2 RID: 2786
	public float endOffset;

	// Token: 0x04000AE3 RID: 2787
	private float currentProgress;

	// Token: 0x04000AE4 RID: 2788
	public RaceUI ui;

	// Token: 0x04000AE5 RID: 2789
	public bool playFade;

	// Token: 0x04000AE6 RID: 2790
	private bool fadePlayed;

	// Token: 0x04000AE7 RID: 2791
	public float fadeTime;

	// Token: 0x04000AE8 RID: 2792
	public float speed = 6f;

	// Token: 0x04000AE9 RID: 2793
	public float timeScale = 1f;
}
