/*
 * An empty LoadingBehaviour subclass that adds no fields, methods or overrides.
 */
using UnityEngine;

public class LoginLoading : LoadingBehaviour
{
}
