/*
 * A serializable progressable race group that keeps the base map picture and supplies fixed name
 * and description ids.
 */
using System;

[Serializable]
public class BrandRaceGroup: ProgressableRaceGroup<BrandRaceData> {
	public BrandRaceGroup(): base() {
	}
	#region implementation of abstract RaceGroup
	public override string MapPicId {
		get { return base.MapPicId; }
	}
	public override string DefaultNameId {
		get { return "map_label_brand"; }
	}
	public override string DefaultDescriptionId {
		get { return "map_desc_brand"; }
	}
	#endregion
}
