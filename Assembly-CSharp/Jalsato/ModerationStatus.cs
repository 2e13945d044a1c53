/*
 * Declares only None, 0; any other number cast in has no name.
 */
namespace Jalsato
{
    /// <summary>
    /// テキストのモデレーションについてのステータスです。サーバーからは数値で渡されます。
    /// </summary>
    public enum ModerationStatus
    {
        None = 0
    }
}
