/*
 * Callback signature for string command events: sender, animation name, arguments.
 */
using UnityEngine;


public delegate void OnStrCommandEventDelegate( GameObject _sender, string _animation_name, string[] _args );
