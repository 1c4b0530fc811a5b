/*
 * Turns a click on a login-screen button into a c_globals flag chosen by the object's name (Login,
 * SignUp, ForgotPwd, ChangePwd, BackToLogin or buttonNotification), logging the name first. Clicks
 * are ignored while input is locked, and any other name sets nothing.
 */
using UnityEngine;

public class menuButtonTrigger : MonoBehaviour
{

    void OnMouseDown()
    {
        if (!c_globals.isInputLocked)
        {
            // Names are compared exactly, so renaming an object in the scene disconnects its
            // button without any error.
            if (this.gameObject.name == "Login")
            {
                print(this.gameObject.name + " Pressed ...!");
                c_globals.isLoginPressed = true;
            }
            else if (this.gameObject.name == "SignUp")
            {

                print(this.gameObject.name + " Pressed ...!");
                c_globals.isSignUpPressed = true;
            }
            else if (this.gameObject.name == "ForgotPwd")
            {
                print(this.gameObject.name + " Pressed ...!");
				c_globals.isForgotPasswordPressed = true;

            }

            else if (this.gameObject.name == "ChangePwd")
            {
                print(this.gameObject.name + " Pressed ...!");
                c_globals.isChangePasswordPressed = true;

            }
            else if (this.gameObject.name == "BackToLogin")
            {
                print(this.gameObject.name + " Pressed ...!");
                c_globals.isBackToLoginPressed = true;

            }
            else if (this.gameObject.name == "buttonNotification")
            {
                print(this.gameObject.name + " Pressed ...!");
                c_globals.isNotificationPressed = true;

            }

        }
    }
}
