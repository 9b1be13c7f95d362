/// <summary>
/// One form state, Show, equal to 1; default(UIFormState) is 0, which no member names.
/// </summary>
public enum UIFormState { Show = 1 }
