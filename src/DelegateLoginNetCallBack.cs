/// <summary>
/// Reply of a login message as raw text.
/// </summary>
public delegate void DelegateLoginNetCallBack(string s);
