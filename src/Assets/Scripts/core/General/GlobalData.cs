/*
 * Holds the player's persistent settings (graphics, audio, controls, language) as a lazily created
 * singleton, saved through SaveLoad as XML under the name GlobalData. Instance loads that file on
 * first access, or builds defaults and writes them when no file exists. applyGlobalSettings pushes
 * the values into Unity's Screen, QualitySettings and audio settings once per instance, then
 * saves. VersionDeserializationBinder resolves serialized type names against the running assembly.
 */
using System;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using UnityEngine;

#region Global Settings

#region Definition and Serialization
[System.Serializable]
public class GlobalData : ISerializable {
	private static GlobalData s_globalData = null;
	/// <summary>
	/// Private, so XmlSerializer doesn't store it, and every newly loaded instance applies its
	/// settings once.
	/// </summary>
	private bool m_bSettingsApplied = false;

	private const string c_strFileName = "GlobalData";
	public const string c_strVersion = "beta";
	private const string c_strCheatParam = "megahit";

	/// <summary>
	/// Static fields are not written by XmlSerializer, so these cheat flags are never saved.
	/// </summary>
	public static bool s_bAllowCheats;
	public static bool s_bGodMode = false;
	
	/// Graphical options
	public Resolution	m_resolution;
	public int			m_iVSync;
	public int 			m_iBrightness;
	public int			m_iTextureQuality;
	public int			m_iShadowQuality;
	public int			m_iViewDistance;
	public int			m_iPostEffectQuality;
	
	/// <summary>
	/// Read with m_iShadowQuality 0 to 3. The value 4 selects quality level 3 instead and never
	/// reads this table.
	/// </summary>
	private float[] m_arShadowDistances = {150f, 100f, 40f, 15f, 0f};
	/// <summary>
	/// Read with m_iViewDistance, which must stay 0 to 3. The value becomes
	/// QualitySettings.lodBias.
	/// </summary>
	private float[] m_arViewDistances = {2f, 1f, 0.75f, 0.5f};
	
	public bool 	m_bFullScreen;
	public bool 	m_bVSync;
	public bool 	m_bAnisotropicFiltering;
	public bool		m_bWaterReflections;
	public bool		m_bAmbientOcclusion;
	public bool 	m_bAntialiasing;
	
	private bool	m_bColorBlind;
	/// <summary>
	/// The setter enables one of the two global shader keywords and disables the other. As a public
	/// property it is also run by XmlSerializer when a saved file is loaded.
	/// </summary>
	public bool bColorBlind { 
		get { return m_bColorBlind; }
		set { if( value == true ) {
				Shader.EnableKeyword( "COLOR_BLIND_ON" );
				Shader.DisableKeyword( "COLOR_BLIND_OFF" );
			}
			else {
				Shader.EnableKeyword( "COLOR_BLIND_OFF" );
				Shader.DisableKeyword( "COLOR_BLIND_ON" );
			}
			m_bColorBlind = value;
		}
	}

	// Audio Options
	public AudioSpeakerMode			m_speakerMode;
	public float						m_fVolumeMusic;
	public float						m_fVolumeSFX;
	public float						m_fVolumeDialogue;

	// Control Options
	public float 						m_fMouseSensitivity;
	public bool						m_bInvertX = false;
	public bool						m_bInvertY = false;
	public bool						m_bRumble = true;
	
	/// <summary>
	/// A public instance field, so it is saved. It is true in defaults and cleared by the first
	/// applyGlobalSettings.
	/// </summary>
	public bool			s_bFirstStart = true;
	
	private string 		m_strCurrentLanguage;
	
	public GlobalData() {
		m_bSettingsApplied = false;
		s_bFirstStart = true;

		// Graphics defaults
		m_resolution			= Screen.currentResolution;
		m_iVSync				= 0;
		m_iBrightness			= 5;
		m_iTextureQuality		= 0;
		m_iShadowQuality		= 0;
		m_iViewDistance			= 0;
		m_iPostEffectQuality	= 0;
		m_bFullScreen			= true;
		m_bAntialiasing			= true;
		m_bVSync				= true;
		// Set through the property, so the shader keywords are set up as soon as defaults are
		// built.
		bColorBlind				= false;

		m_bAnisotropicFiltering = true;
		m_bAmbientOcclusion 	= true;
		m_bWaterReflections 	= true;

		// Audio Options init
		m_speakerMode			= AudioSettings.speakerMode;
		m_fVolumeMusic			= 0.75f;
		m_fVolumeSFX			= 0.75f;
		m_fVolumeDialogue		= 0.75f;

		// Control Options init
		m_fMouseSensitivity		= 1.05f;
		m_bInvertX				= false;
		m_bInvertY				= false;
		m_bRumble				= true;
	}

	public static string getFileName() { return c_strFileName; }
	
	public static bool bGlobalDataLoaded() {
		return s_globalData != null;
	}

	public static GlobalData Instance {
		get {
			if( s_globalData == null ) {
				// Load returns null when the file does not exist, which falls through to defaults
				// below.
				s_globalData = SaveLoad.Load<GlobalData>( GlobalData.getFileName() );
			}
			if( s_globalData == null ) {
				s_globalData = new GlobalData();
				// save() reads Instance, which is already set at this point, so this does not
				// recurse.
				GlobalData.save();
			}
			return s_globalData;
		}
	}

	public void changeLanguage(string _strLanguage) {
		m_strCurrentLanguage = _strLanguage;
	}

	public String CurrentLanguage {
		get {
			return m_strCurrentLanguage;
		}
		set {
			m_strCurrentLanguage = value;
		}
	}

	public void applyGlobalSettings() {
		
		if( !m_bSettingsApplied ) {
			
			// On first start the stored resolution is ignored, and the current desktop resolution
			// is used in fullscreen.
			if( !s_bFirstStart ) {
				applyResolutionSettings();
			} else {
				m_resolution = Screen.currentResolution;
				Debug.Log( "First Start! Applying highest supported resolution: " + m_resolution.width + " x " + m_resolution.height );
				Screen.SetResolution( m_resolution.width, m_resolution.height, true );
				s_bFirstStart = false;
			}

			applyVideoSettings();
			applyAudioSettings();
			applyControlSettings();
			
			Debug.Log( "GlobalData settings applied!" );
			
			m_bSettingsApplied = true;
			// Saving here persists s_bFirstStart = false, so later runs use the stored resolution.
			GlobalData.save();
		}
	}
	
	public void applyResolutionSettings() {
		Screen.SetResolution( m_resolution.width, m_resolution.height, m_bFullScreen, m_resolution.refreshRate );	
	}
	
	public void applyVideoSettings() {
		if( m_iShadowQuality == 4 ) {
			QualitySettings.SetQualityLevel( 3, false );
		} else {
			QualitySettings.SetQualityLevel( 0, false );
			QualitySettings.shadowDistance = m_arShadowDistances[ m_iShadowQuality ];
		}

		QualitySettings.blendWeights		= BlendWeights.FourBones;
		QualitySettings.pixelLightCount		= 1;
		QualitySettings.particleRaycastBudget = 32;
		
		QualitySettings.maximumLODLevel = 0;
	
		if( m_bVSync ) {
			// With VSync on, m_iVSync 0 waits for every vertical blank and 1 for every second one.
			// Other values leave vSyncCount unchanged.
			if( m_iVSync == 0 ) {
				QualitySettings.vSyncCount = 1;
			} else if( m_iVSync == 1 ) {
				QualitySettings.vSyncCount = 2;
			}
		} else {
			QualitySettings.vSyncCount = 0;
		}
		
		// 0 uses full-size textures, 1 half size, and so on.
		QualitySettings.masterTextureLimit	= m_iTextureQuality;
		
		if( m_bAnisotropicFiltering ) {
			QualitySettings.anisotropicFiltering = AnisotropicFiltering.ForceEnable;
		} else {
			QualitySettings.anisotropicFiltering = AnisotropicFiltering.Disable;
		}
		
		QualitySettings.lodBias	= m_arViewDistances[ m_iViewDistance ];
	}
	
	public void applyAudioSettings(bool _bChangeVolume = true) {
		if( m_speakerMode != AudioSettings.speakerMode ) {
			AudioSettings.speakerMode = m_speakerMode;
		}
		if (_bChangeVolume)
			AudioListener.volume = m_fVolumeSFX;
	}
	
	public void applyControlSettings() {
	}

	public void GetObjectData( System.Runtime.Serialization.SerializationInfo _info, StreamingContext _context ) {
	}
	
	public static void save() {
		SaveLoad.Save<GlobalData>( GlobalData.Instance, GlobalData.getFileName() );
	}
	
	public static void delete() {
		SaveLoad.Delete( GlobalData.getFileName() );
		// Clearing the instance makes the next Instance access rebuild defaults and write a new
		// file.
		GlobalData.close();
	}
	
	public static void close() {
		s_globalData = null;
	}
}
#endregion
#endregion

public sealed class VersionDeserializationBinder : SerializationBinder {
     public override Type BindToType( string assemblyName, string typeName ) {
	    if ( !string.IsNullOrEmpty(assemblyName) && !string.IsNullOrEmpty(typeName) ) {
	        Type typeToDeserialize = null;
            // The recorded assembly name is replaced with the running assembly, so saved type
            // names resolve against the current code.
            assemblyName = System.Reflection.Assembly.GetExecutingAssembly().FullName;
	        // Build the current type that we are going to Deserialize into
	        typeToDeserialize = Type.GetType( String.Format( "{0}, {1}", typeName, assemblyName ) );

	        return typeToDeserialize;
	    }
     
        // If either name is empty, null is returned and default type resolution applies.
        return null;
     }
}
