/// <summary>
/// マスタデータの用途判別用の情報
/// enumだとカリブ側のソースに直接記述できないのでintで対応
/// </summary>
public class AssetBundleType
{
    /// <summary>
    /// 基本のチュートリアル以外のロードするアセットバンドル
    /// </summary>
    public const int NORMAL = 1;

    /// <summary>
    /// 戦国大戦再現チュートリアル用のロードするアセットバンドル
    /// </summary>
    public const int TUTORIAL = 2;
}
