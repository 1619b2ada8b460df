using UnityEngine;
using UnityEngine.EventSystems;
using static Build;

/// <summary>
/// The four scenes, built as Unity's scene loading would hand them over. Each scene manager is made last, so that
/// when its Awake registers it (and initializes its modules and panels) everything else has already woken.
/// Unnamed parts are filled in by Build from the field names.
/// </summary>
static class Scenes
{
    public static void Init()
    {
        Make<InitManager>("InitManager", null, "m_StartupLevel", Data.Startup);
    }

    public static void Menu()
    {
        Transform canvas = Canvas("MenuCanvas");
        var main = Make<UIMenuMainPanel>("MainPanel", canvas);
        var levelSelect = Make<UILevelSelectPanel>("LevelSelectPanel", main.transform);
        var options = Make<UIMenuOptionsPanel>("OptionsPanel", main.transform);
        var horizontal = Make<UIMainMenuHorizontalPanel>("HorizontalMenu", canvas, "m_LevelSelectData", Side("menu_levelselect"),
            "m_OptionsData", Side("menu_options"), "m_CreditsData", Side("menu_credits"), "m_OtherGamesData", Side("menu_othergames"),
            "m_QuitData", Side("menu_quit"));
        var vertical = Make<UIMainMenuVerticalPanel>("VerticalMenu", canvas, "m_LevelSelectData", Side("menu_levelselect"),
            "m_OptionsData", Side("menu_options"), "m_CreditsData", Side("menu_credits"), "m_OtherGamesData", Side("menu_othergames"));
        var ui = Make<MenuUIManager>("MenuUI", canvas, "m_MainPanel", main, "m_LevelSelectPanel", levelSelect, "m_OptionsPanel", options,
            "m_HorizontalPanel", horizontal, "m_HorizontalDir", Go("Contents", horizontal.transform).transform,
            "m_VerticalPanel", vertical, "m_VerticalDir", Go("Contents", vertical.transform).transform);
        var flow = Make<MenuFlow>("MenuFlow", null);
        var audio = Make<AudioManager>("Audio", null);
        Make<EventSystem>("EventSystem", null);
        Make<MenuManager>("MenuManager", null, "m_UI", ui, "m_Flow", flow, "m_Audio", audio);
    }

    public static void Game()
    {
        var ui = Make<GameUIManager>("GameUI", Canvas("GameCanvas"));
        var level = Make<LevelManager>("Level", null, "m_BallPrefab", Data.Ball, "m_VoidBlockPrefab", Data.Blocks[3]);
        var flow = Make<GameFlow>("GameFlow", null);
        var camera = Make<CameraController>("CameraRig", null);
        var audio = Make<GameAudioManager>("Audio", null);
        Make<EventSystem>("EventSystem", null);
        Make<GameManager>("GameManager", null, "m_LevelMgr", level, "m_Flow", flow, "m_Camera", camera, "m_UI", ui, "m_Audio", audio);
    }

    public static void Credits()
    {
        Transform canvas = Canvas("CreditsCanvas");
        var panel = Make<UIMenuCreditsPanel>("CreditsPanel", canvas, "m_SpecialLevelData", Data.Special, "m_Autoscroll", true);
        var horizontal = Make<CanvasGroup>("Horizontal", canvas);
        var vertical = Make<CanvasGroup>("Vertical", canvas);
        var ui = Make<CreditsUIManager>("CreditsUI", canvas, "m_CreditsPanel", panel,
            "m_HorizontalGroup", horizontal, "m_HorizontalDir", Go("Contents", horizontal.transform).transform,
            "m_HorizontalBackButton", Make<UIGolfButton>("BackButton", horizontal.transform),
            "m_VerticalGroup", vertical, "m_VerticalDir", Go("Contents", vertical.transform).transform,
            "m_VerticalBackButton", Make<UIGolfButton>("BackButton", vertical.transform));
        var audio = Make<AudioManager>("Audio", null);
        Make<EventSystem>("EventSystem", null);
        Make<CreditsManager>("CreditsManager", null, "m_UI", ui, "m_Audio", audio);
    }

    static Transform Canvas(string name)
    {
        GameObject canvas = Go(name);
        canvas.AddComponent<RectTransform>();
        return canvas.transform;
    }

    static UIMainMenuSideButtonData Side(string labelKey)
    {
        return new UIMainMenuSideButtonData { LabelKey = labelKey, Tint = Color.white };
    }
}
