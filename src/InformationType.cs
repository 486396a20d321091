/// <summary>
/// 告知ダイアログの表示種別(MainManager.OpenInformationDialog の disp_type)
/// 番号は MainManager.IncentiveParamsType に合わせる
/// </summary>
public enum InformationType
{
	Cat = (int)MainManager.IncentiveParamsType.TrainingLevelUp,		//飼育（街）画面
}
