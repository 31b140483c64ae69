using UnityEngine;

class Types
{
}
