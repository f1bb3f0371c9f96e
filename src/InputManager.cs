/*
 * Holds a singleton whose InputName call sends the text of the InputField on this object to
 * CharaMakeManager as the name.
 */
using UnityEngine.UI;
using SocketIO;
using UnityEngine;

public class InputManager : MonoBehaviour
{
    public static InputManager Instance;

    public InputField inputField;


    void Awake()
    {
        Instance = this;
        inputField = GetComponent<InputField>();
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void InputName()
    {
        CharaMakeManager.Instance.SetName(inputField.text);
    }
}
