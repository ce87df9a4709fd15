/*
 * Plays named animations on scene objects and keeps a matching sound in step with them, keeping
 * per-sound state as audio objects parented to the main camera. Two naming schemes coexist:
 * PlaySound1, CheckSound, FadeSound and FinishAnimationWithSound look up a child named
 * "Audio:(prefix)name", while PlaySound and the PlayWithSound path use "Audio:prefix/name" and
 * remove other children of that prefix before creating one. The animation helpers turn the
 * requested speed into a signed playback length in seconds. That length is then passed to the
 * sound as a target duration, so the clip's pitch is scaled to span the animation. Entry points
 * that touch audio need Camera.main and return early without it.
 */
using System;
using Beldero.Utils;
using UnityEngine;

public static class ScenarioUtilsExtended
{
    /// <summary>
    /// Reuses the camera child for this prefix and name when it has an AudioSource with a clip, and
    /// then only updates volume, start time, loop and pitch without restarting playback. Otherwise
    /// it loads "Sounds/&lt;audio_name&gt;" from Resources, builds a new child with an AudioSource
    /// and an AudioSourceFader, and starts it. With speed_is_time, speed is a target duration in
    /// seconds rather than a pitch.
    /// </summary>
    public static void PlaySound1(string soundPrefix, string audio_name, float volume = 1f, float speed = 1f, bool speed_is_time = false, bool loop = false, float? time_start = null)
    {
        AudioSource audioSource = null;
        AudioClip clip = null;
        AudioSourceFader fader = null;
        bool startSource = true;
        Camera main = Camera.main;
        if (main == null)
        {
            if (Debug.isDebugBuild)
            {
                Debug.LogWarning("Main camera is required for playing sound with animation!");
            }
            return;
        }
        // CheckSound, FadeSound and FinishAnimationWithSound build this same name to find the
        // object.
        string name = "Audio:(" + soundPrefix + ")" + audio_name;
        Transform child = main.transform.Find(name);
        if (child != null)
        {
            audioSource = child.GetComponent<AudioSource>();
            if (audioSource == null)
            {
                // Destroy only takes effect at the end of the frame, so renaming first keeps
                // another Find for this name in the same frame from returning the object being
                // removed.
                child.name = "ToDelete";
                UnityEngine.Object.Destroy(child.gameObject);
            }
            else
            {
                clip = audioSource.clip;
            }
        }
        if (clip == null)
        {
            clip = Resources.Load("Sounds/" + audio_name) as AudioClip;
            if (clip == null)
            {
                if (Debug.isDebugBuild)
                {
                    Debug.LogWarning("Can not load audio clip named " + audio_name + " from Resources to play it with animation!");
                }
                return;
            }
        }
        else
        {
            // An existing source that already has a clip is left playing as it is; only the
            // settings set below change.
            startSource = false;
        }
        if (audioSource == null)
        {
            var gameObject = new GameObject(name);
            ObjectUtils.ResetToParent(gameObject.transform, main.transform);
            audioSource = gameObject.AddComponent<AudioSource>();
            audioSource.clip = clip;
            fader = gameObject.AddComponent<AudioSourceFader>();
        }
        audioSource.volume = volume;
        if (time_start.HasValue)
        {
            audioSource.time = time_start.Value;
        }
        float length = clip.length / Mathf.Abs(speed);
        // Example: a 2 s clip with speed 4 gives length 0.5. The swap then makes speed 0.5, so the
        // pitch is 0.5 and the 2 s clip stretches over 4 s. Mathf.Abs makes a negative duration
        // act like a positive one.
        if (speed_is_time)
        {
            float time = Mathf.Abs(speed);
            speed = length;
            length = time;
        }
        audioSource.loop = loop;
        audioSource.pitch = Mathf.Abs(speed);
        // New children always get a fader, so fader is null here only when a reused child had an
        // AudioSource with no clip. In that case the source is played and the warning is logged.
        if (startSource)
        {
            audioSource.Play();
            if (fader != null)
            {
                fader.FollowSound();
            }
            else
            {
                if (Debug.isDebugBuild)
                {
                    Debug.LogWarning("Something went wrong with AudioSourceFader component on audio source!");
                }
                return;
            }
        }
    }

    /// <summary>
    /// Returns true when a child with this name exists, whether or not it carries an AudioSource.
    /// Returns false when there is no main camera.
    /// </summary>
    public static bool CheckSound(string soundPrefix, string audio_name)
    {
        Camera main = Camera.main;
        if (main == null)
        {
            if (Debug.isDebugBuild)
            {
                Debug.LogWarning("Main camera is required for playing sound with animation!");
            }
            return false;
        }
        Transform child = main.transform.Find("Audio:(" + soundPrefix + ")" + audio_name);
        return child != null;
    }

    public static void FadeSound(string soundPrefix, string audio_name, float duration = 0.25f)
    {
        Camera main = Camera.main;
        if (main == null)
        {
            if (Debug.isDebugBuild)
            {
                Debug.LogWarning("Main camera is required for playing sound with animation!");
            }
            return;
        }
        Transform child = main.transform.Find("Audio:(" + soundPrefix + ")" + audio_name);
        if (child == null)
        {
            return;
        }
        // Renaming takes the object out of name lookups, so a later PlaySound1 or CheckSound for
        // the same sound treats it as absent and can create a fresh source while this one fades.
        // The rename happens even if the method then returns for lack of an AudioSource.
        child.gameObject.name = "Fading";
        AudioSourceFader fader = child.gameObject.GetComponent<AudioSourceFader>();
        if (fader == null)
        {
            if (child.GetComponent<AudioSource>() == null)
            {
                return;
            }
            fader = child.gameObject.AddComponent<AudioSourceFader>();
        }
        fader.FadeSound(duration);
    }

    /// <summary>
    /// Returns the signed number of seconds the animation will take, negative for reverse speeds,
    /// or -1 when AnimBasic.Create returns null.
    /// </summary>
    private static float PlayAnimation(
        GameObject obj,
        string anim_name,
        float anim_speed = 1f,
        bool speed_is_time = false,
        WrapMode wrap_mode = WrapMode.Default,
        bool unhide = false,
        float? time_start = null)
    {
        AnimBasic anim = AnimBasic.Create(obj, anim_name);
        if (anim == null)
        {
            return -1f;
        }
        if (unhide)
        {
            ObjectUtils.EnableAllComponents(obj, true, false, true, true);
        }
        else
        {
            anim.enabled = true;
        }
        anim.wrapMode = wrap_mode;
        // With speed_is_time, anim_speed is a duration, so its reciprocal becomes the rate passed
        // to Play and the global ScenarioUtils.AnimSpeed factor is not applied. Otherwise the
        // given rate is scaled by that global factor.
        if (speed_is_time)
        {
            anim_speed = 1f / anim_speed;
        }
        else
        {
            anim_speed *= ScenarioUtils.AnimSpeed;
        }
        anim.Play(anim_speed, speed_is_time);
        if (time_start.HasValue)
        {
            anim.time = time_start.Value;
        }
        float result;
        // Example: a 3 s clip with anim_speed 1 and AnimSpeed 1.5 gives a rate of 1.5 and a result
        // of 2. With speed_is_time and 4, the rate is 0.25 and the result is 4.
        if (speed_is_time)
        {
            result = Mathf.Abs(1f / anim_speed);
        }
        else
        {
            result = anim.length / Mathf.Abs(anim_speed);
        }
        result = result * Mathf.Sign(anim_speed);
        return result;
    }

    public static void PlayAnimationWithSound(
        GameObject obj,
        string soundPrefix,
        string anim_name,
        float anim_speed = 1f,
        WrapMode wrap_mode = WrapMode.Default,
        bool play_sound = false,
        float sound_volume = 1f,
        bool speedIsTime = true)
    {
        // The animation always uses a rate, not a duration, and its signed length is used as the
        // sound's target duration. When sound is on, PlaySound1 stretches the clip over that time
        // and loops only for WrapMode.Loop. When PlayAnimation fails, the -1 still reaches
        // PlaySound1 as a 1 s duration.
        float duration = PlayAnimation(obj, anim_name, anim_speed, false, wrap_mode);
        if (!play_sound)
        {
            // When sound is off, any sound left under this name fades out over 0.25 s.
            FadeSound(soundPrefix, anim_name, 0.25f);
            return;
        }
        else { PlaySound1(soundPrefix, anim_name, sound_volume, duration, speedIsTime, wrap_mode == WrapMode.Loop); return; }
    }

    /// <summary>
    /// Plays the animation once and retimes an already existing sound object with an AudioSource to
    /// match it, keeping its current volume and turning looping off. If that source has a clip,
    /// PlaySound1 does not restart it. No sound is created when none exists.
    /// </summary>
    public static void FinishAnimationWithSound(GameObject obj, string soundPrefix, string anim_name, float anim_speed = 1f)
    {
        float duration = PlayAnimation(obj, anim_name, anim_speed, false, WrapMode.Once);
        Camera main = Camera.main;
        if (main == null)
        {
            if (Debug.isDebugBuild)
            {
                Debug.LogWarning("Main camera is required for playing sound with animation!");
            }
            return;
        }
        Transform child = main.transform.Find("Audio:(" + soundPrefix + ")" + anim_name);
        if (child != null && child.GetComponent<AudioSource>() != null)
        {
            ScenarioUtilsExtended.PlaySound1(soundPrefix, anim_name, child.GetComponent<AudioSource>().volume, duration, true, false);
        }
    }

    /// <summary>
    /// Unlike PlaySound1, this always calls Play, so an existing source restarts from the set time,
    /// and it adds no fader.
    /// </summary>
    public static void PlaySound(
        string uniquePrefix,
        string audio_name,
        float volume = 1f,
        float speed = 1f,
        bool speed_is_time = false,
        bool loop = false,
        float? time_start = null)
    {
        Camera main = Camera.main;
        if (main == null)
            return;
        AudioSource audioSource = null;
        bool startSource = true;
        AudioClip clip = null;
        foreach (Transform transform in main.transform)
        {
            if (transform.name == "Audio:" + uniquePrefix + "/" + audio_name)
            {
                audioSource = transform.GetComponent<AudioSource>();
                clip = audioSource.clip;
                break;
            }
        }
        if (audioSource == null)
        {
            // Removes every other sound under this prefix, so a prefix holds one sound at a time.
            // Because Destroy is deferred, iterating the children while destroying them does not
            // disturb the loop.
            foreach (Transform transform in main.transform)
            {
                if (transform.name.Contains("Audio:" + uniquePrefix + "/"))
                    UnityEngine.Object.Destroy(transform.gameObject);
            }
            clip = Resources.Load("Sounds/" + audio_name) as AudioClip;
            if (clip == null)
                return;
            // The object is named after clip.name, while the search above uses audio_name. A later
            // call finds it only when the two are equal.
            GameObject gameObject = new GameObject("Audio:" + uniquePrefix + "/" + clip.name);
            ObjectUtils.ResetToParent(gameObject.transform, main.transform);
            audioSource = gameObject.AddComponent<AudioSource>();
            audioSource.clip = clip;
        }
        audioSource.volume = volume;
        if (time_start.HasValue)
            audioSource.time = time_start.Value;
        float length = clip.length / Mathf.Abs(speed);
        if (speed_is_time)
        {
            // duration keeps its sign, but the pitch goes through Mathf.Abs, so a reverse length
            // still gives a positive pitch.
            float duration = speed;
            speed = length;
            length = duration;
        }
        audioSource.loop = loop;
        audioSource.pitch = Mathf.Abs(speed);
        if (startSource)
            audioSource.Play();
    }

    /// <summary>
    /// Follows the same steps as the private PlayAnimation but returns nothing and leaves audio
    /// untouched.
    /// </summary>
    public static void PlayWithoutSound(
        UnityEngine.GameObject obj,
        string anim_name,
        float anim_speed = 1f,
        bool speed_is_time = false,
        UnityEngine.WrapMode wrap_mode = UnityEngine.WrapMode.Default,
        bool unhide = false,
        float? time_start = null)
    {
        AnimBasic animBasic = AnimBasic.Create(obj, anim_name);
        if (animBasic == null)
            return;
        if (unhide)
            ObjectUtils.EnableAllComponents(obj, true, false, true, true);
        else
            animBasic.enabled = true;
        animBasic.wrapMode = wrap_mode;
        if (speed_is_time)
            anim_speed = 1f / anim_speed;
        else
            anim_speed *= ScenarioUtils.AnimSpeed;
        animBasic.Play(anim_speed, speed_is_time);
        if (time_start.HasValue)
            animBasic.time = time_start.Value;
    }

    /// <summary>
    /// Returns without any sound if the animation cannot be created. Otherwise it computes the same
    /// signed seconds as PlayAnimation and passes them to PlaySound as a duration, looping only for
    /// WrapMode.Loop. The sound gets no start time.
    /// </summary>
    public static void PlayWithSound(
        UnityEngine.GameObject obj,
        string uniqueName,
        string anim_name,
        float anim_speed = 1f,
        bool speed_is_time = false,
        UnityEngine.WrapMode wrap_mode = UnityEngine.WrapMode.Default,
        float sound_volume = 1f,
        bool unhide = false,
        float? time_start = null)
    {
        AnimBasic animBasic = AnimBasic.Create(obj, anim_name);
        if (animBasic == null)
            return;
        if (unhide)
            ObjectUtils.EnableAllComponents(obj, true, false, true, true);
        else
            animBasic.enabled = true;
        animBasic.wrapMode = wrap_mode;
        if (speed_is_time)
            anim_speed = 1f / anim_speed;
        else
            anim_speed *= ScenarioUtils.AnimSpeed;
        animBasic.Play(anim_speed, speed_is_time);
        if (time_start.HasValue)
            animBasic.time = time_start.Value;
        float seconds = (speed_is_time ? Mathf.Abs(1f / anim_speed) : animBasic.length / Mathf.Abs(anim_speed)) * Mathf.Sign(anim_speed);
        ScenarioUtilsExtended.PlaySound(uniqueName, anim_name, sound_volume, seconds, true, wrap_mode == UnityEngine.WrapMode.Loop, new float?());
    }

    public static void PlayWithSound(
        UnityEngine.GameObject obj,
        string uniqueName,
        string anim_name,
        float anim_speed = 1f,
        UnityEngine.WrapMode wrap_mode = UnityEngine.WrapMode.Default,
        float sound_volume = 1f)
    {
        // Fixes speed_is_time and unhide to false and passes no start time.
        ScenarioUtilsExtended.PlayWithSound(obj, uniqueName, anim_name, anim_speed, false, wrap_mode, sound_volume, false, new float?());
    }

    public static void PlayAnimation(
        UnityEngine.GameObject obj,
        string uniqueName,
        string anim_name,
        float anim_speed = 1f,
        UnityEngine.WrapMode wrap_mode = UnityEngine.WrapMode.Default,
        bool play_sound = false,
        float sound_volume = 1f)
    {
        // Unlike PlayAnimationWithSound, turning sound off does not fade an existing sound;
        // PlayWithoutSound leaves any "Audio:uniqueName/..." object as it is.
        if (play_sound)
            ScenarioUtilsExtended.PlayWithSound(obj, uniqueName, anim_name, anim_speed, false, wrap_mode, sound_volume, false, new float?());
        else
            ScenarioUtilsExtended.PlayWithoutSound(obj, anim_name, anim_speed, false, wrap_mode, false, new float?());
    }
}
