/*
 * Adds no members of its own; all behavior comes from BaseProcess.
 */
using UnityEngine;

public class LaunchProcessor : BaseProcess
{

}
