using UnityEngine;
using UnityEngine.UI;

namespace Opsive.ThirdPersonController.Abilities
{
    /// <summary>
    /// The action button's spot action (lifting dumbbells, eating at a table or the sushi
    /// counter): the zone the character stands in sets the type, the ability plays the state named
    /// after the type, hides the object handed over with it (the dish being eaten) and ends when the
    /// animation has played through or, with StopOnSitEnd, when the character stands up.
    /// </summary>
    public class GenericAction : Ability
    {
        public enum Type
        {
            None,
            Danberu,
            EatSushi,
            Eat,
        }

        [Tooltip("The action the action button does; None outside every action zone")]
        public Type type = Type.None;
        [Tooltip("End the action when the character leaves the seat it sat on when the action began")]
        public bool StopOnSitEnd;
        [Tooltip("The label inside the indicator, set to the action's name when it shows")]
        public Text m_text;
        [SerializeField] [Tooltip("The label for each type, by its number; the type's name when missing")]
        private string[] m_TypeTexts = new string[0];

        private GameObject m_DisableObject;
        private Type m_DisableObjectType;
        private Sit m_Sit;
        private Animator m_Animator;
        private string m_State = string.Empty;
        private bool m_SatAtStart;
        private bool m_IndicatorShown;
        private Type m_IndicatorType;

        // The object the action hides when it runs. It belongs to the type set just before it, so
        // a later zone's action leaves an old dish alone.
        public GameObject DisableObject
        {
            get { return m_DisableObject; }
            set
            {
                m_DisableObject = value;
                m_DisableObjectType = type;
            }
        }

        private GameObject OwnDisableObject
        {
            get { return m_DisableObject != null && m_DisableObjectType == type ? m_DisableObject : null; }
        }

        protected override void Awake()
        {
            base.Awake();
            m_Sit = GetComponent<Sit>();
            m_Animator = GetComponent<Animator>();
        }

        public override bool CanStartAbility()
        {
            if (type == Type.None)
            {
                return false;
            }
            // A dish that has already been eaten is not eaten again.
            var dish = OwnDisableObject;
            return dish == null || dish.activeSelf;
        }

        protected override void AbilityStarted()
        {
            m_State = type.ToString();
            if (m_Sit == null)
            {
                m_Sit = GetComponent<Sit>();
            }
            if (m_Animator == null)
            {
                m_Animator = GetComponent<Animator>();
            }
            m_SatAtStart = m_Sit != null && m_Sit.IsActive;
            m_IndicatorShown = false;
            if (m_Controller != null)
            {
                m_Controller.StopMovement();
            }
            var dish = OwnDisableObject;
            if (dish != null)
            {
                dish.SetActive(false);
            }
            base.AbilityStarted();
            // A seat may hold the upper body's state; the action still plays on top of it.
            if (m_Animator != null && m_AnimatorMonitor != null)
            {
                int layer = m_AnimatorMonitor.UpperLayerIndex;
                if (!m_Animator.GetCurrentAnimatorStateInfo(layer).IsName(m_State))
                {
                    m_Animator.Play(m_State, layer);
                }
            }
        }

        // The character stays where it does the action.
        public override bool Move()
        {
            return false;
        }

        private void Update()
        {
            if (!IsActive)
            {
                UpdateIndicator();
                return;
            }
            if ((StopOnSitEnd && m_SatAtStart && (m_Sit == null || !m_Sit.IsActive)) || Finished())
            {
                StopAbility();
            }
        }

        // True once the state has played through, when the Animator's controller holds a clip of
        // that name that does not loop; any other state holds until the action is stopped.
        private bool Finished()
        {
            if (m_Animator == null || m_Animator.runtimeAnimatorController == null || m_AnimatorMonitor == null)
            {
                return false;
            }
            foreach (var clip in m_Animator.runtimeAnimatorController.animationClips)
            {
                if (clip != null && clip.name == m_State && !clip.isLooping)
                {
                    var info = m_Animator.GetCurrentAnimatorStateInfo(m_AnimatorMonitor.UpperLayerIndex);
                    return info.IsName(m_State) && info.normalizedTime >= 1f;
                }
            }
            return false;
        }

        // The player's indicator shows while the action button would start the action.
        private void UpdateIndicator()
        {
            bool show = CompareTag("Player") && CanStartAbility();
            if (show != m_IndicatorShown || (show && type != m_IndicatorType))
            {
                m_IndicatorShown = show;
                m_IndicatorType = type;
                ChangeIndicator(show);
            }
        }

        public override void ChangeIndicator(bool show)
        {
            if (show && m_text != null)
            {
                int index = (int)type;
                m_text.text = index < m_TypeTexts.Length && !string.IsNullOrEmpty(m_TypeTexts[index]) ? m_TypeTexts[index] : type.ToString();
            }
            base.ChangeIndicator(show);
        }

        public override string GetDestinationState(int layer)
        {
            if (m_AnimatorMonitor == null)
            {
                return string.Empty;
            }
            // Seated, only the upper body acts and the legs keep the seat's pose.
            if (layer == m_AnimatorMonitor.UpperLayerIndex || (layer == m_AnimatorMonitor.BaseLayerIndex && !m_SatAtStart))
            {
                return m_State;
            }
            return string.Empty;
        }
    }
}
