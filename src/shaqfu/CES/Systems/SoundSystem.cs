/*
 * Attaches audio sources to an entity's sockets at setup and restarts custom-looping sounds after
 * random pauses. SetupEntity finds each CustomSoundSource's socket, reuses or adds an AudioSource
 * there, links the entity animator, and hands non-custom-loop sounds straight to AudioManager.
 * ProcessEntities skips inactive entities and those without sound sources. For the rest,
 * ProcessEntity mirrors each sound's playing state onto an animator bool and, while a custom-loop
 * sound is silent, counts TimeToNextTrack down and starts the theme again when it runs out.
 */
using System;
using com.lordazo.DRAROLOR.CES.Components;
using com.lordazo.DRAROLOR.CES.Systems;
using com.lordazo.DRAROLOR.Utils.Collections;
using com.lordazo.DRAROLOR.Utils.Extensions.GameObjectEx;
using com.lordazo.shaqfu.CES.Components;
using UnityEngine;
using AudioManager = com.lordazo.shaqfu.Managers.AudioManager;

namespace com.lordazo.shaqfu.CES.Systems {
    public class SoundSystem : EntitySystem {
        private EventedList<GameObjectComponent> goComponents;
        private EventedList<SoundComponent> soundComponents;

        public SoundSystem() : base(typeof(SoundComponent)) {
        }

        public SoundSystem(params Type[] types) : base(types) {
        }

        protected override void Begin() {
            base.Begin();
            goComponents = entityWorld.ComponentsManager.GetComponentsMapByType<GameObjectComponent>();
            soundComponents = entityWorld.ComponentsManager.GetComponentsMapByType<SoundComponent>();
        }

        public override void ProcessEntities(int entitiesCount) {
            // With no cached entities there is nothing to update this frame.
            if (CachedEntities == null)
                return;

            for (int i = 0; i < CachedEntities.Count; i++) {
                int entityIndex = CachedEntities[i];
                // Inactive entities and those with a null or empty source list never reach
                // ProcessEntity.
                if (!entityWorld.IsEntityActive(entityIndex) || soundComponents[entityIndex].SoundSources == null || soundComponents[entityIndex].SoundSources.Count <= 0) continue;

                ProcessEntity(entityIndex);
            }
        }

        public override void ProcessEntity(int entityIndex) {
            SoundComponent soundComponent = soundComponents[entityIndex];
           
            for (int i = 0; i < soundComponent.SoundSources.Count; i++) {
                CustomSoundSource sound = soundComponent.SoundSources[i];

                // Only custom-loop sounds whose AudioSource was assigned in SetupEntity are
                // handled here.
                if (!sound.customLoop || null == sound.AudioSource) continue;
                
                // The bool follows isPlaying on every frame, so it turns false during the silent
                // gaps between tracks.
                if ( null != sound.Animator && !string.IsNullOrEmpty(sound.animBoolName) )
                    sound.Animator.SetBool(sound.animBoolName, sound.AudioSource.isPlaying);

                if (sound.AudioSource.isPlaying) continue;

                // The countdown only runs while silent. Setup stores 0, so on the first silent
                // frame 0 minus about 0.016 goes below zero and the track starts at once.
                sound.TimeToNextTrack -= Time.deltaTime;
                if (sound.TimeToNextTrack > 0f) continue;

                // Draws the next pause, for example a value between nextDelayMin 2 and
                // nextDelayMax 5 such as 3.1 s, before setting up the theme again.
                sound.TimeToNextTrack = UnityEngine.Random.Range(sound.nextDelayMin, sound.nextDelayMax);
                AudioManager.Instance.SetupAudioSource(sound.AudioSource, sound.themeName, true);
            }
        }

        public override void SetupEntity(int entityIndex) {
            base.SetupEntity(entityIndex);
            GameObjectComponent goComponent = entityWorld.ComponentsManager.GetComponentsMapByType<GameObjectComponent>()[entityIndex];

            SoundComponent soundComponent = entityWorld.ComponentsManager.GetComponentsMapByType<SoundComponent>()[entityIndex];
            
            if (soundComponent.SoundSources == null)
                return;

            for (int i = 0; i < soundComponent.SoundSources.Count; i++) {
                CustomSoundSource sound = soundComponent.SoundSources[i];

                string socketName = sound.socketName;
                // An empty socket name uses the root transform; a named socket not found skips
                // that sound, leaving AudioSource unset, and the loop above passes it by.
                Transform soundSocket = string.IsNullOrEmpty(socketName) ? goComponent.transform : goComponent.transform.FindInChildrenRecursively(socketName);
               
                if (null == soundSocket)
                    continue;

                // An existing AudioSource on the socket is reused, so sounds that name the same
                // socket share one source.
                AudioSource audioSource = soundSocket.GetComponent<AudioSource>();
                if (null == audioSource)
                    audioSource = soundSocket.gameObject.AddComponent<AudioSource>();
              
                sound.Animator = goComponent.animator;
                audioSource.rolloffMode = AudioManager.Instance.DefaultRollOff;
                sound.AudioSource = audioSource;
                // Zero makes a custom loop start on its first silent frame in ProcessEntity.
                sound.TimeToNextTrack = 0f;

                // Custom loops are left for ProcessEntity to start; all other sounds are set up
                // once here.
                if (!sound.customLoop)
                    AudioManager.Instance.SetupAudioSource(audioSource, sound.themeName, true);
            }
        }
    }
}
