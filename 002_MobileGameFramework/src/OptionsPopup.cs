/*
 * The settings popup: music, sound and notifications on or off. Each toggle writes its PlayerPrefs
 * option, applies it at once (the music and the other sounds through SoundManager, the
 * re-engagement notifications through EngageNotifications) and shows its state on its OnOffButton.
 */
using UnityEngine;

public class OptionsPopup : MonoBehaviour
{
    public GameObject fader;
    public GameObject contentHolder;
    public OnOffButton musicButton;
    public OnOffButton soundButton;
    public OnOffButton notificationsButton;

    public void Show()
    {
        gameObject.SetActive(true);
        UpdateButtons();

        contentHolder.transform.localScale = new Vector3(0, 0, 0);
        RCTween.ScaleIn(contentHolder, 0.5f, 0, RCTween.EaseType_easeOutBack);
        ColorTool.SetAlpha(fader, 0);
        RCTween.FadeIn(fader, 0.5f, 0, RCTween.EaseType_linear, 0.8f);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void CloseButtonPressed()
    {
        SoundManager.instance.PlaySound(SoundManager.snd_button1);
        Hide();
    }

    public void MusicButtonPressed()
    {
        SoundManager.instance.PlaySound(SoundManager.snd_button1);
        int musicOn = Toggle(PlayerPrefsKeys.OptionsMusicOn);
        SoundManager.instance.ChangeVolumeAmbiantSound(musicOn);
    }

    public void SoundButtonPressed()
    {
        int soundOn = Toggle(PlayerPrefsKeys.OptionsSoundOn);
        SoundManager.instance.ChangeVolumeAll(soundOn);
        SoundManager.instance.PlaySound(SoundManager.snd_button1);
    }

    public void NotificationsButtonPressed()
    {
        SoundManager.instance.PlaySound(SoundManager.snd_button1);
        Toggle(PlayerPrefsKeys.OptionsNotificationsOn);
        EngageNotifications.ScheduleNotifications();
    }

    /// <summary>
    /// Flips the option between 1 (on) and 0 (off) and returns the new value.
    /// </summary>
    private int Toggle(string optionKey)
    {
        int value = PlayerPrefs.GetInt(optionKey) == 1 ? 0 : 1;
        PlayerPrefs.SetInt(optionKey, value);
        UpdateButtons();
        return value;
    }

    private void UpdateButtons()
    {
        UpdateButton(musicButton, PlayerPrefsKeys.OptionsMusicOn);
        UpdateButton(soundButton, PlayerPrefsKeys.OptionsSoundOn);
        UpdateButton(notificationsButton, PlayerPrefsKeys.OptionsNotificationsOn);
    }

    private void UpdateButton(OnOffButton button, string optionKey)
    {
        if (PlayerPrefs.GetInt(optionKey) == 1)
        {
            button.On();
        }
        else
        {
            button.Off();
        }
    }

    void LateUpdate()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            CloseButtonPressed();
        }
    }
}
