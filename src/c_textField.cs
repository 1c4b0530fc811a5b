/*
 * Draws one immediate-mode text box that other code drives through textField, which turns drawing
 * on, sets the rectangle, masking and length limit, and returns the text edited in earlier OnGUI
 * passes. OnGUI draws a TextArea or a '*'-masked PasswordField in the label style and writes the
 * edit back. hideCursor and showCursor only toggle drawing and keep the text; resetString empties
 * it.
 */
using UnityEngine;

public class c_textField : MonoBehaviour
{
    private bool g_isTextAreaOn = false;
    private Rect g_textAreaPos;
    private bool g_isPassword = false;
    private int g_maxLength = 100;
    private string g_textField = string.Empty;

    void OnGUI()
    {
        if (g_isTextAreaOn)
        {
            if (!g_isPassword)
            {
                g_textField = GUI.TextArea(g_textAreaPos, g_textField, g_maxLength, "label");
            }
            else
            {
                g_textField = GUI.PasswordField(g_textAreaPos, g_textField, '*', g_maxLength, "label");

            }
        }
    }

    public string textField(Rect l_rect, bool isPassword, int maxLength)
    {
        g_isTextAreaOn = true;
        g_textAreaPos = l_rect;
        g_isPassword = isPassword;
        g_maxLength = maxLength;

        return g_textField;
    }

    public void hideCursor()
    {
        g_isTextAreaOn = false;
    }

    public void showCursor()
    {
        g_isTextAreaOn = true;
    }
    public void resetString()
    {
        g_textField = string.Empty;
    }
    }
