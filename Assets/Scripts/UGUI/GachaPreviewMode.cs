/*
 * Holds an avatar, a pet and a furniture preview viewer plus a render base, and switches which
 * viewer is active. Each Boot method enables one viewer and disables the other two, so at most one
 * is enabled after such a call; StopAllViewer disables all three. The enable setters and the
 * destroy method skip any viewer reference that is unset.
 */
using UnityEngine;

namespace UGUI {
    public class GachaPreviewMode : MonoBehaviour {
        [SerializeField]
        private RenderBaseBehaviour renderBase;
        [SerializeField]
        private AvatarViewer avatarViewer;
        [SerializeField]
        private PetViewer petViewer;
        [SerializeField]
        private FurnitureViewer furnitureViewer;
        public RenderBaseBehaviour RenderBase => renderBase;

        public AvatarViewer AvatarViewer {
            get => this.avatarViewer;
            set => this.avatarViewer = value;
        }
        public PetViewer PetViewer {
            get => this.petViewer;
            set => this.petViewer = value;
        }
        public FurnitureViewer FurnitureViewer {
            get => this.furnitureViewer;
            set => this.furnitureViewer = value;
        }

        /// <summary>
        /// Write-only; the check uses Unity's object test, so a missing or destroyed viewer is
        /// ignored instead of throwing.
        /// </summary>
        public bool AvatarViewerEnabled {
            set {
                if (this.AvatarViewer)
                    this.AvatarViewer.IsEnabledPreview = value;
            }
        }

        /// <summary>
        /// The pet viewer is switched through IsEnableModel, not IsEnabledPreview like the other
        /// two.
        /// </summary>
        public bool PetViewerEnabled {
            set {
                if (this.PetViewer)
                    this.PetViewer.IsEnableModel = value;
            }
        }

        public bool FurnitureViewerEnabled {
            set {
                if(this.FurnitureViewer)
                    this.FurnitureViewer.IsEnabledPreview = value;
            }
        }

        public void BootAvatarViewer() {
            AvatarViewerEnabled = true;
            PetViewerEnabled = false;
            FurnitureViewerEnabled = false;
        }

        public void BootPetViewer() {
            AvatarViewerEnabled = false;
            PetViewerEnabled = true;
            FurnitureViewerEnabled = false;
        }

        public void BootFurnitureViewer() {
            AvatarViewerEnabled = false;
            PetViewerEnabled = false;
            FurnitureViewerEnabled = true;
        }

        public void StopAllViewer() {
            AvatarViewerEnabled = false;
            PetViewerEnabled = false;
            FurnitureViewerEnabled = false;
        }

        /// <summary>
        /// Destroys each viewer's whole GameObject, not just the component; the fields keep their
        /// references, which Unity's object test treats as missing once destruction completes, so
        /// later enable calls skip them.
        /// </summary>
        public void DestoryAllViewer() {
            if (this.AvatarViewer) {
                Destroy(this.AvatarViewer.gameObject); 
            }
            if (this.PetViewer) {
                Destroy(this.PetViewer.gameObject);
            }
            if (this.FurnitureViewer) {
                Destroy(this.FurnitureViewer.gameObject);
            }
        }
    }
}
