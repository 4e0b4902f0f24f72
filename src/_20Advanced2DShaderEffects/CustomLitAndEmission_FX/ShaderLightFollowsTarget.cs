/*
 * Every frame, in edit mode as well as play mode, copies a target transform's world position into
 * a material's _TargetPosition shader property.
 */
using UnityEngine;

namespace _20Advanced2DShaderEffects.CustomLitAndEmission_FX
{
        [ExecuteInEditMode]
        public class ShaderLightFollowsTarget : MonoBehaviour
        {
            [SerializeField]private Material m_Material;
            [SerializeField]private Transform m_Target;

            /// <summary>
            /// The cached property ID spares a string lookup on each SetVector call.
            /// </summary>
            readonly int m_TargetPosition = Shader.PropertyToID("_TargetPosition");

            void Update()
            {
                // The Vector3 position is widened to a Vector4 with w set to zero.
                m_Material.SetVector(m_TargetPosition, m_Target.position);
            }
        }
}
