using System;

/// <summary>
/// Event argument that carries one value of any type; the parameterless constructor leaves it at
/// its default.
/// </summary>
public class InfoEventArgs<T> : EventArgs
{
	public T info;

	public InfoEventArgs()
	{
		this.info = default(T);
	}

	public InfoEventArgs(T info)
	{
		this.info = info;
	}
}
