using UnityEngine;
using com.lordazo.DRAROLOR.CES.Core;
using com.lordazo.shaqfu.Managers;
using com.lordazo.shaqfu.Core;

namespace com.lordazo.shaqfu.CES.Components.Helpers
{
	/// <summary>
	/// Helpers that reach the single music and dialogue components through world indices named
	/// "musicIndex" and "dialogueIndex".
	/// </summary>
	public static class SoundHelper
	{
		/// <summary>
		/// Changes the music theme.
		/// </summary>
		/// <param name="world">World.</param>
		/// <param name="theme">Theme.</param>
		public static void ChangeMusicTheme( EntityWorld world, string theme )
		{
			int musicIndex = world.GetIndex( "musicIndex" );
			var components = world.ComponentsManager.GetComponentsMapByType<MusicProcessorComponent>();
			var musicComponent = components[musicIndex];
			musicComponent.PushDirtyMusic( theme );
			// Components are structs read by value, so the edited copy must be written back or the
			// push is lost.
			components.SetElement( musicIndex, musicComponent );
		}

		/// <summary>
		/// Restores the music theme previewsly changed.
		/// </summary>
		/// <param name="world">World.</param>
		public static void RestoreMusicTheme( EntityWorld world )
		{
			int musicIndex = world.GetIndex( "musicIndex" );
			var components = world.ComponentsManager.GetComponentsMapByType<MusicProcessorComponent>();
			var musicComponent = components[musicIndex];
			// Pops the theme pushed by ChangeMusicTheme, so calls should pair with earlier
			// changes.
			musicComponent.PopDirtyMusic();
			components.SetElement( musicIndex, musicComponent );
		}

		/// <summary>
		/// Changes the music theme and override the default.
		/// </summary>
		/// <param name="world">World.</param>
		/// <param name="theme">Theme.</param>
		public static void ReplaceMusicTheme( EntityWorld world, string theme )
		{
			int musicIndex = world.GetIndex( "musicIndex" );
			var components = world.ComponentsManager.GetComponentsMapByType<MusicProcessorComponent>();
			var musicComponent = components[musicIndex];
			// Sets the default theme without touching the pushed stack, so a pushed theme still
			// plays until popped.
			musicComponent.DefaultMusicTheme = theme;
			components.SetElement( musicIndex, musicComponent );
		}

		/// <summary>
		/// Check if is activated a dialog
		/// </summary>
		/// <returns>true if dialog is activated, false if not</returns>
		/// <param name="world">World.</param>
		public static bool IsDialogue( EntityWorld world )
		{
			var components = world.ComponentsManager.GetComponentsMapByType<DialogueComponent>();
			var dialogueIndex = world.GetIndex( "dialogueIndex" );
			// A non-null Dialogue means a dialogue is running.
			return null != components[dialogueIndex].Dialogue;
		}

		/// <summary>
		/// Starts the VO dialog.
		/// </summary>
		/// <param name="world">World.</param>
		/// <param name="dialogueName">Dialogue name.</param>
		/// <param name="delay">Delay.</param>
		public static void StartVODialogue( EntityWorld world, string dialogueName = null, float delay = 0 )
		{
			var components = world.ComponentsManager.GetComponentsMapByType<DialogueComponent>();
			var dialogueIndex = world.GetIndex( "dialogueIndex" );
			var dialogueComponent = components[dialogueIndex];
			// A null or empty name starts a null dialogue; any other name must exist in
			// DialogueDatas or the lookup throws.
			dialogueComponent.StartDialogue( string.IsNullOrEmpty( dialogueName ) ? null : ShaqFuGame.Instance.DialogueDatas[ dialogueName ] );
			dialogueComponent.Timer = delay;
			// Write back the struct copy so the started dialogue and delay persist.
			components.SetElement( dialogueIndex, dialogueComponent );
			
			// transition in custom snapshot
			AudioManager.Instance.TransitionToSnapshots( "Cutscene", 0f );
		}
		
		/// <summary>
		/// Pauses the sounds in the given SoundComponent
		/// </summary>
		/// <param name="soundComponent">Sound component.</param>
		public static void PauseSound( SoundComponent soundComponent )
		{
			// A null or empty list does nothing; each entry's AudioSource must be non-null.
			if( null != soundComponent.SoundSources && soundComponent.SoundSources.Count > 0 )
			{
				for( int i = 0; i < soundComponent.SoundSources.Count; ++i )
				{
					var customSource = soundComponent.SoundSources[i];
					customSource.AudioSource.Pause();
				}
			}
		}
	}
}
