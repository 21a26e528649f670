/*
 * Settings component that applies and stores sound-effect volume, music volume and graphics
 * quality. Awake forces quality index 0, builds both file paths and loads saved values, so a valid
 * quality file overrides that default. It then starts a coroutine that pushes the volumes into the
 * mixer and sliders and moves to the unpaused snapshot. UI callbacks change the mixer and quality
 * at once, but nothing reaches disk until Save writes both files.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using System.IO;

public class SetMixers : MonoBehaviour
{
    public Slider soundEffektsSlider;
    public Slider musicSlider;

    public AudioMixer masterMixer;

    public AudioMixerSnapshot unpaused;

    [Header("Quality Settings")]
    public Dropdown qualityDropdown;

    float soundEffektsVol;
    /// <summary>
    /// Defaults used when no valid volume file exists: music -10, sound effects 0.
    /// </summary>
    float musicVol = -10;

    private string dataPath;
    private string musicDataPath = "/Music";

    private string qualityDataPath;
    private string qualityDataPathEnding = "/Quality";
    int currentQualityIndex;
    const int normalQualityIndex = 0;

    void Awake()
    {
        QualitySettings.SetQualityLevel(normalQualityIndex);
        if (qualityDropdown != null)
        {
            qualityDropdown.value = normalQualityIndex;
        }

        qualityDataPath = Application.persistentDataPath + qualityDataPathEnding;
        dataPath = Application.persistentDataPath + musicDataPath;
        Load();
        StartCoroutine(SetCorrectVolumes());
    }

    public void SetSfxLvl(float sfxLvl)
    {
        soundEffektsVol = sfxLvl;
        // The string must match a parameter name exposed on the mixer asset.
        masterMixer.SetFloat("SoundEffectsVol", soundEffektsVol);
    }

    public void SetMuxicLvl(float musicLvl)
    {
        musicVol = musicLvl;
        masterMixer.SetFloat("MusicVol", musicVol);
    }

    public void SetQualitySettings(int qualityIndex)
    {
        QualitySettings.SetQualityLevel(qualityIndex);
        currentQualityIndex = qualityIndex;
    }

    #region Save&Load
    public void Save()
    {
        // The file holds exactly two floats, eight bytes: sound effects first, then music.
        FileStream file = File.Create(dataPath);
        BinaryWriter writer = new BinaryWriter(file);
        float[] data = new float[2];

        data[0] = soundEffektsVol;
        data[1] = musicVol;
        writer.Write(data[0]);
        writer.Write(data[1]);
        writer.Close();

        SaveQuality();

    }

    private void SaveQuality()
    {
        FileStream file = File.Create(qualityDataPath);
        BinaryWriter writer = new BinaryWriter(file);
        int data = 0;

        data = currentQualityIndex;
        writer.Write(data);
        writer.Close();
    }

    public void Load()
    {
        if (File.Exists(dataPath))
        {
            FileStream file = File.Open(dataPath, FileMode.Open);
            BinaryReader reader = new BinaryReader(file);
            float[] data = new float[2];

            // Any other size is ignored and the defaults stay.
            if (file.Length == data.Length * sizeof(float))
            {
                data[0] = reader.ReadSingle();
                data[1] = reader.ReadSingle();

                soundEffektsVol = data[0];
                musicVol = data[1];
            }
            reader.Close();

        }

        LoadQuality();
    }

    private void LoadQuality()
    {
        if (File.Exists(qualityDataPath))
        {
            FileStream file = File.Open(qualityDataPath, FileMode.Open);
            BinaryReader reader = new BinaryReader(file);
            int data = 0;

            // A wrong-size file is skipped, leaving quality at the index 0 that Awake set.
            if (file.Length != sizeof(int))
            {
                reader.Close();
                return;
            }

            data = reader.ReadInt32();
            reader.Close();

            currentQualityIndex = data;
            // SetQualitySettings applies the level and records the same index again.
            SetQualitySettings(currentQualityIndex);

            if(qualityDropdown != null)
            {
                qualityDropdown.value = currentQualityIndex;
            }
        }
    }

    #endregion


    IEnumerator SetCorrectVolumes() 
    {
        // Applies the loaded volumes after a short delay rather than inside Awake.
        yield return new WaitForSeconds(.01f);
        masterMixer.SetFloat("SoundEffectsVol", soundEffektsVol);
        if(soundEffektsSlider != null)
        {
            soundEffektsSlider.value = soundEffektsVol;
        }
        
        masterMixer.SetFloat("MusicVol", musicVol);
        if (musicSlider != null)
        {
            musicSlider.value = musicVol;
        }

        // Moves to the unpaused snapshot over a tenth of a second, after both volumes are set.
        unpaused.TransitionTo(.1f);
        
    }
}
