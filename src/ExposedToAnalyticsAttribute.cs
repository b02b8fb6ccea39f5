/*
 * Marker attribute for fields; subclasses don't inherit it.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

[AttributeUsage (AttributeTargets.Field, Inherited = false)]
public class ExposedToAnalyticsAttribute : Attribute {}
