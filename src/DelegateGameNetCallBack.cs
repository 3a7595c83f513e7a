/// <summary>
/// Reply of a game message: the header and the body as raw JSON text.
/// </summary>
public delegate void DelegateGameNetCallBack(Header header, string s);
