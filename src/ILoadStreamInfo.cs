/*
 * Pairs the requesting loader with the data type it expects.
 */
using System;

public class ILoadStreamInfo{
	public ILoadStreamUser From;
	public Type Dataformat;
}
