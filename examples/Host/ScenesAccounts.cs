// The menu's account objects: the registration panel with its photo ("00Headshot": click it, then
// `call 00Headshot TakePicture` in the take-picture panel), the activation, forgot-password, change-password,
// edit-account and reset-score panels with their buttons, and the links that open them: NewAccountButton and
// ForgotPasswordLink on the login overlay, NewAccountButton and ResetScoreLink on the anonymous panel,
// ActivateBtn, ChangePasswordLink, EditAccountLink and ResetScoreLink on the logout panel. Fields are typed
// with `type` under the control names the panels give them (player_email, player_password, activation_code...).
using UnityEngine;

static partial class Menu
{
	/// <summary>
	/// Menu.Build calls this after MenuMenus and MenuOnline. It looks up LogoutPanel and
	/// AnonymousPanel with EngineHost.Find(name, true). If LogoutPanel is not there, GetComponent
	/// on the null result throws.
	/// </summary>
	static partial void MenuAccounts()
	{
		Big2PhotonClient client = Big2PhotonClient.Instance();
		GameObject login = Alert._loginOverlayPanel.gameObject;
		LogoutPanelScript logout = EngineHost.Find("LogoutPanel", true).GetComponent<LogoutPanelScript>();
		GameObject anonymous = EngineHost.Find("AnonymousPanel", true);
		// _loginPanel falls back to the login overlay only when nothing has set it yet.
		if (!Alert._loginPanel) Alert._loginPanel = login;

		// The single "1Webcam" renderer starts inactive. It is shared by the registration
		// headshot, the edit headshot and both cancel buttons.
		GameObject takePicture = global::Build.Obj("TakePicturePanel");
		MeshRenderer live = global::Build.Add<MeshRenderer>("1Webcam", takePicture);
		live.gameObject.SetActive(false);
		// The registration, activation, change-password and edit panels store Hidden's result. The
		// forgot-password and reset panels store their script and call Hidden separately.
		Alert._takePicturePanel = Hidden(takePicture);

		RegistrationPanelScript registration = global::Build.Add<RegistrationPanelScript>("RegistrationPanel");
		registration._alertPanel = Alert;
		registration._photonClient = client;
		// Each field is a sprite with a sibling watermark object named from it, for example
		// AliasField and AliasWaterMark.
		registration._aliasField = AccountsField("AliasField", registration.gameObject, out registration._aliasWaterMark);
		registration._emailField = AccountsField("EmailField", registration.gameObject, out registration._emailWaterMark);
		registration._passwordField = AccountsField("PasswordField", registration.gameObject, out registration._passwordWaterMark);
		registration._password2Field = AccountsField("Password2Field", registration.gameObject, out registration._password2WaterMark);
		registration._headshotImageScript = AccountsHeadshot(registration.gameObject, live);
		global::Build.Add<RegisterButton>("RegisterButton", registration.gameObject)._registrationPanel = registration;
		CancelRegistrationButton cancelRegistration = global::Build.Add<CancelRegistrationButton>("CancelRegistrationButton", registration.gameObject);
		cancelRegistration._registrationPanel = registration;
		cancelRegistration._wctLive = live.gameObject;
		// The cancel button holds its own 128x128 texture.
		cancelRegistration._defaultTexture = new Texture2D(128, 128);
		// This reads the MeshRenderer that AccountsHeadshot adds, so it must come after the
		// headshot is built.
		cancelRegistration._HeadShotShader = registration._headshotImageScript.GetComponent<MeshRenderer>();
		// "AnonymousInfo" is created under the anonymous panel.
		cancelRegistration._AnonInfoToShow = global::Build.Obj("AnonymousInfo", anonymous);
		Alert._registrationPanel = Hidden(registration.gameObject);
		// Two objects named NewAccountButton exist, one on the login overlay and one on the
		// anonymous panel. Both open the registration panel.
		global::Build.Add<NewAccountLink>("NewAccountButton", login);
		global::Build.Add<NewAccountLink>("NewAccountButton", anonymous);
		global::Build.Add<ForgotPasswordLink>("ForgotPasswordLink", login)._calledFrom = login;

		ActivationPanelScript activation = global::Build.Add<ActivationPanelScript>("ActivationPanel");
		activation._alertPanel = Alert;
		activation._photonClient = client;
		activation._activateionCodeField = AccountsField("ActivationCodeField", activation.gameObject, out activation._codeWaterMark);
		// This uses the logout panel's _activateBtn, which must already be set, or the .gameObject
		// access throws.
		activation._activationButton = logout._activateBtn.gameObject;
		global::Build.Add<ActivateButton>("ActivateButton", activation.gameObject)._activationPanel = activation;
		global::Build.Add<CancelActivationButton>("CancelActivationButton", activation.gameObject)._activationPanel = activation;
		Alert._activationPanel = Hidden(activation.gameObject);

		ForgotPasswordPanelScript forgot = global::Build.Add<ForgotPasswordPanelScript>("ForgotPasswordPanel");
		forgot._alertPanel = Alert;
		forgot._photonClient = client;
		forgot._emailField = AccountsField("EmailField", forgot.gameObject, out forgot._emailWaterMark);
		global::Build.Add<ForgotPasswordButtonScript>("ForgotPasswordButton", forgot.gameObject)._forgotPasswordPanel = forgot;
		global::Build.Add<CancelForgotPasswordButton>("CancelForgotPasswordButton", forgot.gameObject)._forgotPasswordPanel = forgot;
		// The forgot-password panel is stored as its script, then hidden.
		Alert._forgotPasswordPanel = forgot;
		Hidden(forgot.gameObject);

		ChangePasswordPanelScript change = global::Build.Add<ChangePasswordPanelScript>("ChangePasswordPanel");
		change._alertPanel = Alert;
		change._photonClient = client;
		// The fields are created in the order new, repeat, old.
		change._passwordField = AccountsField("PasswordField", change.gameObject, out change._passcodeWaterMark);
		change._password2Field = AccountsField("Password2Field", change.gameObject, out change._passcode2WaterMark);
		change._oldPasswordField = AccountsField("OldPasswordField", change.gameObject, out change._oldpasscodeWaterMark);
		global::Build.Add<ChangePasswordButton>("ChangePasswordButton", change.gameObject)._changePasswordPanel = change;
		global::Build.Add<CancelChangePasswordButton>("CancelChangePasswordButton", change.gameObject)._changePasswordPanel = change;
		Alert._changePasswordPanel = Hidden(change.gameObject);
		// The link sits under the logout panel.
		global::Build.Add<ChangePasswordScript>("ChangePasswordLink", logout.gameObject)._alertPanel = Alert;

		EditAccountPanelScript edit = global::Build.Add<EditAccountPanelScript>("EditAccountPanel");
		edit._alertPanel = Alert;
		edit._photonClient = client;
		edit._aliasField = AccountsField("AliasField", edit.gameObject, out edit._aliasWaterMark);
		edit._emailField = AccountsField("EmailField", edit.gameObject, out edit._emailWaterMark);
		edit._passwordField = AccountsField("PasswordField", edit.gameObject, out edit._passwordWaterMark);
		edit._password2Field = AccountsField("Password2Field", edit.gameObject, out edit._password2WaterMark);
		edit._oldPasswordField = AccountsField("OldPasswordField", edit.gameObject, out edit._oldPasswordWaterMark);
		edit._headshotImageScript = AccountsHeadshot(edit.gameObject, live);
		// The edit panel gets the same renderer that its headshot object carries.
		edit._headshotRenderer = edit._headshotImageScript.GetComponent<MeshRenderer>();
		global::Build.Add<EditAccountButton>("EditAccountButton", edit.gameObject)._editAccountPanel = edit;
		CancelEditAccountScript cancelEdit = global::Build.Add<CancelEditAccountScript>("CancelEditAccountButton", edit.gameObject);
		cancelEdit._editAccountPanel = edit;
		cancelEdit._wctLive = live.gameObject;
		Alert._EditAccountPanel = Hidden(edit.gameObject);
		global::Build.Add<EditAccountScript>("EditAccountLink", logout.gameObject)._alertPanel = Alert;

		ResetPanelScript reset = global::Build.Add<ResetPanelScript>("ResetScorePanel");
		reset._alertPanel = Alert;
		reset._photonClient = client;
		reset._logoutPanel = logout;
		// TopBar is set in Menu.Build before any hook runs.
		reset._topbar = TopBar;
		reset._passwordField = AccountsField("PasswordField", reset.gameObject, out reset._codeWaterMark);
		global::Build.Add<SubmitResetButton>("SubmitResetButton", reset.gameObject)._resetPanel = reset;
		global::Build.Add<CancelResetButton>("CancelResetButton", reset.gameObject)._resetPanel = reset;
		Alert._resetScorePanel = reset;
		Hidden(reset.gameObject);
		// Each panel gets its own ResetScoreLink, and _currentPanel points back at that parent.
		foreach (GameObject panel in new[] { logout.gameObject, anonymous })
		{
			ResetScoreScript link = global::Build.Add<ResetScoreScript>("ResetScoreLink", panel);
			link._alertPanel = Alert;
			link._currentPanel = panel;
		}
	}

	/// <summary>A field sprite with its watermark.</summary>
	static GameObject AccountsField(string name, GameObject panel, out GameObject waterMark)
	{
		// The field is the sprite's object and not the renderer.
		GameObject field = global::Build.Sprite(name, panel).gameObject;
		// Every "Field" in the name is replaced, so "Password2Field" becomes "Password2WaterMark".
		// The watermark is a sibling under the panel, not a child of the field.
		waterMark = global::Build.Obj(name.Replace("Field", "WaterMark"), panel);
		return field;
	}

	static HeadshotImageScript AccountsHeadshot(GameObject panel, MeshRenderer live)
	{
		// Each call makes a new "00Headshot" under the given panel, so the registration and edit
		// panels each have one.
		HeadshotImageScript headshot = global::Build.Add<HeadshotImageScript>("00Headshot", panel);
		headshot.gameObject.AddComponent<MeshRenderer>();
		headshot._alertPanel = Alert;
		headshot._wctLive = live;
		return headshot;
	}
}

/// <summary>Stand-in for the menu's "new account" link: opens the registration panel.</summary>
class NewAccountLink : MonoBehaviour
{
	/// <summary>
	/// Unity sends OnMouseUpAsButton when a press and release land on this object's collider.
	/// </summary>
	void OnMouseUpAsButton()
	{
		Menu.Alert.showRegistration();
	}
}

/// <summary>Stand-in for the login panel's "forgot password" link.</summary>
class ForgotPasswordLink : MonoBehaviour
{
	/// <summary>
	/// _calledFrom is the panel the link was opened from. It is handed to showForgotPassword.
	/// </summary>
	public GameObject _calledFrom;

	void OnMouseUpAsButton()
	{
		Menu.Alert.showForgotPassword(_calledFrom);
	}
}
