/*
 * Something that supplies a Texture2D; ResourceImage loads one from Resources.
 */
using UnityEngine;

namespace SXML {
    public interface IImage {
        Texture2D GetImage();
    }
}
