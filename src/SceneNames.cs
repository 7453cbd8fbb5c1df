/*
 * String names of scenes to load, plus three special values wrapped in angle brackets for exit,
 * back and reload. The brackets keep those three apart from plain scene names, so a bracketed
 * value can be told from a scene by its form alone.
 */
using UnityEngine;

//****************************************************
/// <summary>
/// シーンファイル名.
/// </summary>
//****************************************************
public static class SceneNames
{
    /// <summary>
    /// アプリケーションを終了します.
    /// </summary>
    public const string Exit = "<Exit>";

    /// <summary>
    /// 戻る.
    /// </summary>
    public const string Back = "<Back>";

    /// <summary>
    /// リロード.
    /// </summary>
    public const string Reload = "<Reload>";

    /// <summary>
    /// Each plain value below equals its constant name exactly, unlike the bracketed command values
    /// above.
    /// </summary>
    public const string Startup = "Startup";
    public const string Title = "Title";
    public const string Download = "Download";
    public const string Home = "Home";
    public const string Quest = "Quest";
    public const string Battle = "Battle";
    public const string Party = "Party";
    public const string Result = "Result";
    public const string Gacha = "Gacha";
    public const string Menu = "Menu";
    public const string AdvTest = "AdvTest";
    public const string BattleSkillViewer = "BattleSkillViewer";
    public const string Tutorial = "Tutorial";
}
