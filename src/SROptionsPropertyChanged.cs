/// <summary>
/// Handler signature for a change notice that carries the sender and the name of the changed
/// property.
/// </summary>
public delegate void SROptionsPropertyChanged(object sender, string propertyName);
