/*
 * Menu slider that mirrors its Progress on a ProgressBar; the bar is initialised with the slider
 * and updated on each refresh.
 */
using System;
using UnityEngine;

public class VersusBetSlider : MenuSlider {
    [SerializeField]
    private ProgressBar bar;
	
	protected override void InitInternal() {
		base.InitInternal ();
        bar.Init();
    }

    protected override void Refresh() {
        base.Refresh();
        bar.Set(Progress);
    }
}
