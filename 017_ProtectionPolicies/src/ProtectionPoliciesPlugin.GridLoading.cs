/*
 * Builds and caches the data behind two tree grids for a protection policy: a devices view, where
 * device categories, ports and individual devices are rows with the users or groups holding
 * permissions on them underneath, and a users view, where power users and users or groups are rows
 * with their category, port and device permissions underneath. The Refresh methods either register
 * empty per-policy structures under the policy GUID and start a worker, or rebind the grid to
 * structures already cached for that GUID. The Reload methods refill those same instances by
 * walking policySettings user by user. They copy the UI culture onto their own thread, reach the
 * control only through Invoke, poll a cancel flag every 20 items, and clear a running flag on
 * every exit. All methods share the "current" fields, which after each call point at the entries
 * of the policy being shown.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using ESECCrmi;
using Divelements.SandGrid;
using Divelements.SandGrid.Rendering;
using LandetroAppFramework;
using System.Globalization;
using System.Security.Principal;
using Microsoft.Win32;
using LandetroLogging;
using LandetroAppFramework.UI;
using System.Linq;
using CommonUtils;
using ProtectionPolicies.Properties;

namespace ProtectionPolicies
{
	/// <summary>
	/// GUI of the Control Panel of the Application
	/// </summary>
	public partial class ProtectionPoliciesPlugin : PageControl
	{
		#region implementation of methods

		/// <summary>
		/// Given a policy, updates the view to show it
		/// </summary>
		/// <param name="policyName">Name of the policy to view</param>
		private void RefreshSecurityDevicesView( string policyName )
		{
			// The policies cursor is moved and policySettings rebuilt only when the name differs
			// from the last one shown. This name is shared with RefreshSecurityUsersView, so
			// switching views on the same policy reuses the existing policySettings.
			if( currentPolicyName != policyName ) //if last page refreshed is not this one then realodSecurity
			{
				// On an unknown policy nothing changes, not even currentPolicyName, so a later
				// call with the same name tries again.
				if( !policies.MoveToPolicy( policyName ) )
				{
					return;
				}
				// policySettings is built from the GUID the cursor now points to. The Reload
				// methods read everything through it, so it must be set before the worker starts.
				policySettings = new PolicySettings(policies.GetProperty("policyGUID"));
				currentPolicyName = policyName;
			}
			// Read again even when the name matched, which relies on the policies cursor still
			// being on this policy.
			string thepolicyGuid = policies.GetProperty( "policyGUID" );

			// On the first visit, five empty structures are created and registered under the GUID.
			// ReloadSecurityDevicesView then finds the key and fills these same instances instead
			// of creating its own.
			if( !devicesDictionary.ContainsKey( thepolicyGuid ) )
			{
				currentDevicesData = new TSafeDictionary<int, DeviceData>();
				devicesDictionary.Add( thepolicyGuid , currentDevicesData );
				currentExpandeddevices = new List<string>();
				devicesExpandedDictionary.Add( thepolicyGuid, currentExpandeddevices );
				currentDevicesLookup = new SerialsDictionary<int>();
				devicesLookupDictionary.Add( thepolicyGuid, currentDevicesLookup );

				currentSortedDevicesList = new TSafeMySortedList();
				devicesSortedDictionary.Add( thepolicyGuid, currentSortedDevicesList );

				//create structure for grid content -> Lightweightgriddata
				currentLightweightGridData = new TSafeList<LightweightGridData>();
				devicesLightweightGridDataDictionary.Add( thepolicyGuid, currentLightweightGridData );
				// The grid is not bound and the label is not updated in this branch.
				StartDevicesGridWorker(); //background thread to load grid
			}
			else //data in dictionaries
			{
				// Cached policy: the existing instances are reused without reloading, so edits
				// held in them are kept.
				currentDevicesData = devicesDictionary[thepolicyGuid];
				currentDevicesLookup = devicesLookupDictionary[thepolicyGuid];
				currentExpandeddevices = devicesExpandedDictionary[thepolicyGuid];
				currentSortedDevicesList = devicesSortedDictionary[thepolicyGuid];
				currentLightweightGridData = devicesLightweightGridDataDictionary[thepolicyGuid];
				// Binds the top-level rows; "ChildData" names the property the grid reads for each
				// row's children.
				DataUtilities.BindToClassInstances( devicesGrid, currentLightweightGridData, typeof( LightweightGridRow ), "ChildData" );
				// The expanded list is kept per policy, so the tree reopens the way it was left.
				ExpandDevicesTree();

				// The label is shown only when there are no top-level rows at all.
				lblNoPermissions.Visible = currentLightweightGridData.Count == 0;
			}
		}

		// Loads user/groups and completes data structures with the corresponding properties
		private void ReloadSecurityDevicesView()
		{
			// Clone gives this thread its own copy of the main culture, so resources read here use
			// the same language as the UI.
			System.Threading.Thread.CurrentThread.CurrentUICulture = (CultureInfo)mainCultureInfo.Clone();
			// Stays true while loading and is cleared on each exit path: both cancellation returns
			// and the normal end.
			devicesGridThreadIsRunning = true;
			LANDETROLog.LogInfo( String.Format( "Entering ReloadSecurityDevicesView at {0}", DateTime.Now.ToLongTimeString() ) );
			string thepolicyGuid = policies.GetProperty( "policyGUID" );

			// Covers a run for a policy whose structures are not registered yet, creating the same
			// five that RefreshSecurityDevicesView would.
			if( !devicesDictionary.ContainsKey( thepolicyGuid ) )
			{
				currentDevicesData = new TSafeDictionary<int, DeviceData>();
				devicesDictionary.Add( thepolicyGuid, currentDevicesData );
				currentExpandeddevices = new List<string>();
				devicesExpandedDictionary.Add( thepolicyGuid, currentExpandeddevices );
				currentDevicesLookup = new SerialsDictionary<int>();
				devicesLookupDictionary.Add( thepolicyGuid, currentDevicesLookup );
				currentSortedDevicesList = new TSafeMySortedList();
				devicesSortedDictionary.Add( thepolicyGuid, currentSortedDevicesList );
				currentLightweightGridData = new TSafeList<LightweightGridData>();
				devicesLightweightGridDataDictionary.Add( thepolicyGuid, currentLightweightGridData );
			}

			// The current fields are reread from the dictionaries so they point at this policy's
			// entries whichever branch above ran.
			currentDevicesData = devicesDictionary[thepolicyGuid];
			currentExpandeddevices = devicesExpandedDictionary[thepolicyGuid];
			currentDevicesLookup = devicesLookupDictionary[thepolicyGuid];
			currentSortedDevicesList = devicesSortedDictionary[thepolicyGuid];
			currentLightweightGridData = devicesLightweightGridDataDictionary[thepolicyGuid];


			// restore data structures
			currentDevicesData.Clear();
			// Cleared in place rather than replaced, so a grid already bound to
			// currentLightweightGridData keeps the same list. currentExpandeddevices is not
			// cleared, so expansion state survives a reload.
			currentDevicesLookup.Clear();
			currentSortedDevicesList.Clear();
			currentLightweightGridData.Clear();


			// One character per category name, where '1' marks a controlled category and is
			// indexed by category id. The default is all '0' when the node is absent.
			string allowedDeviceCategories = new string('0', ResourceStructures.deviceCategoryNames.Count);
			if( policySettings.SelectNode( "ControlledDeviceCategories" ) )
			{
				allowedDeviceCategories = policySettings.GetNodeProperty( "deviceCategory" );

				// A missing property also falls back to all '0'.
				if( allowedDeviceCategories == null )
				{
					allowedDeviceCategories = new string( '0', ResourceStructures.deviceCategoryNames.Count );
				}
				else if( allowedDeviceCategories.Length < ResourceStructures.deviceCategoryNames.Count )
				{
					// A short mask is padded with zeros and cut to the category count. With 10
					// categories and a stored "101", this gives "101" plus 24 zeros, cut to
					// "1010000000". Masks of full length or longer are left as they are.
					allowedDeviceCategories += new string( '0', 24 );
					allowedDeviceCategories = allowedDeviceCategories.Substring(0, ResourceStructures.deviceCategoryNames.Count);
				}
			}

			// Same mask for ports, indexed by port id and padded the same way.
			string allowedports = new string('0', ResourceStructures.portsNames.Count);
			if( policySettings.SelectNode( "ControlledPorts" ) )
			{
				allowedports = policySettings.GetNodeProperty( "ports" );

				if( allowedports == null )
				{
					allowedports = new string( '0', ResourceStructures.portsNames.Count );
				}
				else if( allowedports.Length < ResourceStructures.portsNames.Count )
				{
					allowedports += new string( '0', 24 );
					allowedports = allowedports.Substring(0, ResourceStructures.portsNames.Count);
				}
			}

			// workDone counts devices plus one per user and drives the every-20 check.
			// lastNotification starts 800 ms in the past.
			int workDone = 0;
			// The check below needs the Seconds component of the elapsed time to be at least 1.
			// Starting 800 ms back lets the first progress call go out about 200 ms after the load
			// starts.
			DateTime lastNotification = DateTime.Now.AddMilliseconds( -800.0 );
			//go to first device/group

			bool continuar = policySettings.MoveFirstUser();
			// The user's position in the policy's user list, copied into every child entry built
			// for that user.
			int userCRMIIndex = 0;

			while( continuar )
			{
				DeviceData tempDeviceData = null;
				string deviceTypeMarker = null;
				LightweightGridData thisDevicesLightweightGridData = null;

				// Reset before each of the three inner loops, so it counts positions within one
				// kind for this user.
				int secondLevelCRMIIndex = 0; //the index of the physical child of the object
				bool continuar2 = policySettings.MoveFirstUserDeviceCategory();

				while( continuar2 )
				{
					// The "devCat-" prefix keeps category keys apart from "port-" keys and raw
					// device ids in the one shared lookup. Categories and ports are looked up with
					// an empty serial list.
					deviceTypeMarker = "devCat-" + policySettings.GetUserDeviceCategoryProperty( "id" );

					// The row already exists when an earlier user had this category; this user is
					// then appended under it.
					if( currentDevicesLookup.IsInList( deviceTypeMarker,
						new List<string>() ) ) //check to see if the current device category exists in the datastructures
					{
						int deviceIndex = currentDevicesLookup.GetDevice( deviceTypeMarker, new List<string>() );
						tempDeviceData = currentDevicesData[deviceIndex];
						thisDevicesLightweightGridData = currentLightweightGridData[deviceIndex];
					}
					else
					{
						// A new top-level row gets the master-level image and object callbacks and
						// the real-to-virtual mapping, plus an empty ChildData list.
						thisDevicesLightweightGridData = new LightweightGridData();
						thisDevicesLightweightGridData.onGetImage +=
							new LightweightGridData.OnGetImage( OnGetImageForDevicesMasterLevel );
						thisDevicesLightweightGridData.onGetObject +=
							new LightweightGridData.OnGetObject( OnGetObjectForDevicesMasterLevel );
						thisDevicesLightweightGridData.onGetRealToVirtual +=
							new LightweightGridData.OnGetRealToVirtual( onGetRealToVirtualAlt );
						thisDevicesLightweightGridData.ChildData = new TSafeList<LightweightGridData>();

						tempDeviceData = new DeviceData();
						tempDeviceData.ChildType = UserChildData.ChildDataType.DeviceCategory;
						tempDeviceData.DeviceChildData = new Dictionary<int, DeviceChildData>();

						// The id is parsed with Convert.ToInt16, which throws on non-numeric text.
						// The id also indexes allowedDeviceCategories.
						tempDeviceData.DevId =
							Convert.ToInt16( policySettings.GetUserDeviceCategoryProperty( "id" ) );
						tempDeviceData.Controlled = allowedDeviceCategories[tempDeviceData.DevId] == '1';

						// The prefixes "a-", "b-" and "c-" keep category, port and device uids
						// distinct.
						thisDevicesLightweightGridData.TheUid = "a-" + tempDeviceData.DevId.ToString();

						tempDeviceData.SortedChildData = new TSafeMySortedList();
						// New rows take the current count as key, so keys run 0..n-1. One entry is
						// added to currentLightweightGridData for each new row, so key and list
						// position stay equal. The lookup branch above and the sort loop below
						// rely on this.
						int tempL1Index = currentDevicesData.Count;
						currentDevicesData.Add(
							tempL1Index,
							tempDeviceData );

						currentDevicesLookup.Add( deviceTypeMarker, new List<string>(), tempL1Index );
						// The prefixes "0", "1" and "2" keep categories, ports and devices in
						// separate key ranges of the sorted list.
						currentSortedDevicesList.Add( "0" + tempDeviceData.DevId.ToString(), tempL1Index );

						thisDevicesLightweightGridData.Index = tempL1Index;
						currentLightweightGridData.Add( thisDevicesLightweightGridData );
					}

					// retrieve user data

					LightweightGridData tempLightweightGridData = new LightweightGridData();
					// Detail row for the current user under the row found or created above.
					tempLightweightGridData.onGetImage +=
						new LightweightGridData.OnGetImage( OnGetImageForDevicesDetailLevel );
					tempLightweightGridData.onGetObject +=
						new LightweightGridData.OnGetObject( OnGetObjectForDevicesDetailLevel );
					// Index is the position in the parent's PhysicChildData. It equals
					// tempCRMIIndex below because both collections grow by one per user.
					tempLightweightGridData.Index = thisDevicesLightweightGridData.PhysicChildData.Count;
					tempLightweightGridData.Parent = thisDevicesLightweightGridData;

					// retrieve user data
					DeviceChildData tempUserData = new DeviceChildData();
					// Name, description and isGroup come from the user node the outer loop is on.
					tempUserData.UserName = policySettings.GetUserProperty( "name" );
					if( policySettings.HasUserProperty( "description" ) )
					{
						tempUserData.UserDescription = policySettings.GetUserProperty( "description" );
					}
					else
					{
						// Falls back to the name when there is no description.
						tempUserData.UserDescription = tempUserData.UserName;
					}
					// Only the exact string "1" marks a group.
					tempUserData.IsGroup = policySettings.GetUserProperty( "isGroup" ) == "1";
					tempUserData.PowerUser = false;
					tempUserData.UserCRMIIndex = userCRMIIndex;
					tempUserData.SecondLevelCRMIIndex = secondLevelCRMIIndex;
					tempUserData.ReadAccess =
						Convert.ToInt16( policySettings.GetUserDeviceCategoryProperty( "readAccess" ) );
					tempUserData.WriteAccess =
						Convert.ToInt16( policySettings.GetUserDeviceCategoryProperty( "writeAccess" ) );
					// Whether write access applies is looked up per category by casting DevId to
					// DeviceCategories.
					tempUserData.HasWriteAccess =
						ResourceStructures.deviceCategoryShowsImages[
							(ResourceStructures.DeviceCategories) tempDeviceData.DevId];

					// Child entries are keyed by insertion position.
					int tempCRMIIndex = tempDeviceData.DeviceChildData.Count;
					tempDeviceData.DeviceChildData.Add(
						tempCRMIIndex,
						tempUserData );

					// The sort key is the user name, mapped to the child's position.
					tempDeviceData.SortedChildData.Add( tempUserData.UserName, tempCRMIIndex );
					thisDevicesLightweightGridData.PhysicChildData.Add( tempLightweightGridData );

					secondLevelCRMIIndex++;

					continuar2 = policySettings.MoveNextUserDeviceCategory();
				}

				// Mirrors the category loop with "port-" markers, the port mask, ChildType Port
				// and the "b-" uid.
				continuar2 = policySettings.MoveFirstUserPort();
				secondLevelCRMIIndex = 0;
				while( continuar2 )
				{
					deviceTypeMarker = "port-" + policySettings.GetUserPortProperty( "id" );

					if( currentDevicesLookup.IsInList( deviceTypeMarker,
						new List<string>() ) ) //check to see if the current device category exists in the datastructures
					{
						int deviceIndex = currentDevicesLookup.GetDevice( deviceTypeMarker, new List<string>() );
						tempDeviceData = currentDevicesData[deviceIndex];
						thisDevicesLightweightGridData = currentLightweightGridData[deviceIndex];
					}
					else
					{
						thisDevicesLightweightGridData = new LightweightGridData();
						thisDevicesLightweightGridData.onGetImage +=
							new LightweightGridData.OnGetImage( OnGetImageForDevicesMasterLevel );
						thisDevicesLightweightGridData.onGetObject +=
							new LightweightGridData.OnGetObject( OnGetObjectForDevicesMasterLevel );
						thisDevicesLightweightGridData.onGetRealToVirtual +=
							new LightweightGridData.OnGetRealToVirtual( onGetRealToVirtualAlt );
						thisDevicesLightweightGridData.ChildData = new TSafeList<LightweightGridData>();

						tempDeviceData = new DeviceData();
						tempDeviceData.ChildType = UserChildData.ChildDataType.Port;
						tempDeviceData.DeviceChildData = new Dictionary<int, DeviceChildData>();

						tempDeviceData.DevId = Convert.ToInt16( policySettings.GetUserPortProperty( "id" ) );
						// The port id indexes the port mask, as category ids do above.
						tempDeviceData.Controlled = allowedports[tempDeviceData.DevId] == '1';

						thisDevicesLightweightGridData.TheUid = "b-" + tempDeviceData.DevId.ToString();

						tempDeviceData.SortedChildData = new TSafeMySortedList();
						int tempL1Index = currentDevicesData.Count;
						currentDevicesData.Add(
							tempL1Index,
							tempDeviceData );

						currentDevicesLookup.Add( deviceTypeMarker, new List<string>(), tempL1Index );
						// "1" plus the id, converted to text by concatenation.
						currentSortedDevicesList.Add( "1" + tempDeviceData.DevId, tempL1Index );


						thisDevicesLightweightGridData.Index = tempL1Index;
						currentLightweightGridData.Add( thisDevicesLightweightGridData );
					}

					// retrieve user data

					LightweightGridData tempLightweightGridData = new LightweightGridData();
					tempLightweightGridData.onGetImage +=
						new LightweightGridData.OnGetImage( OnGetImageForDevicesDetailLevel );
					tempLightweightGridData.onGetObject +=
						new LightweightGridData.OnGetObject( OnGetObjectForDevicesDetailLevel );
					tempLightweightGridData.Index = thisDevicesLightweightGridData.PhysicChildData.Count;
					tempLightweightGridData.Parent = thisDevicesLightweightGridData;

					// retrieve user data
					DeviceChildData tempUserData = new DeviceChildData();
					tempUserData.UserName = policySettings.GetUserProperty( "name" );
					if( policySettings.HasUserProperty( "description" ) )
					{
						tempUserData.UserDescription = policySettings.GetUserProperty( "description" );
					}
					else
					{
						tempUserData.UserDescription = tempUserData.UserName;
					}
					tempUserData.IsGroup = policySettings.GetUserProperty( "isGroup" ) == "1";
					tempUserData.PowerUser = false;
					tempUserData.UserCRMIIndex = userCRMIIndex;
					tempUserData.SecondLevelCRMIIndex = secondLevelCRMIIndex;
					tempUserData.ReadAccess =
						Convert.ToInt16( policySettings.GetUserPortProperty( "readAccess" ) );
					tempUserData.WriteAccess =
						Convert.ToInt16( policySettings.GetUserPortProperty( "writeAccess" ) );
					// For port children, write access is always marked as not applicable.
					tempUserData.HasWriteAccess = false;


					int tempCRMIIndex = tempDeviceData.DeviceChildData.Count;
					tempDeviceData.DeviceChildData.Add(
						tempCRMIIndex,
						tempUserData );

					tempDeviceData.SortedChildData.Add( tempUserData.UserName, tempCRMIIndex );
					thisDevicesLightweightGridData.PhysicChildData.Add( tempLightweightGridData );

					secondLevelCRMIIndex++;

					continuar2 = policySettings.MoveNextUserPort();
				}


				secondLevelCRMIIndex = 0;
				// Devices are read as objects until GetNextUserDevice returns null.
				var policyDev = policySettings.GetFirstUserDevice();
				while (policyDev != null)
				{

					//first level index -> the device
					deviceTypeMarker = policyDev.DeviceId;


					// Serials are split on ';' with empty pieces dropped, so "A;;B;" gives [A, B]
					// and an empty string gives an empty list.
					List<string> tmpPolicySerials = new List<string>( policyDev.Serial.Split( new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries ) );

					// policiesDevicesList records each distinct id and serial-list pair once. It
					// is not cleared here, so entries from earlier loads and policies remain.
					if( !policiesDevicesList.IsInList( policyDev.DeviceId, tmpPolicySerials ) )
					{
						DeviceRow dr = new DeviceRow();

						dr.GuidString = policyDev.DeviceId;
						if( !string.IsNullOrEmpty( policyDev.Serial ) )
						{
							// With serials, the shown description has them appended; see
							// GetDeviceWithSerialDescription.
							dr.Description = GetDeviceWithSerialDescription( policyDev.DeviceDescr, policyDev.Serial );
						}
						else
						{
							dr.Description = policyDev.DeviceDescr;
						}

						dr.VendorId = policyDev.VendorId;
						dr.ProductId = policyDev.OriginalDeviceId;
						dr.DeviceCategory = policyDev.DeviceCategory;
						dr.HardwareId = policyDev.HardwareId;
						dr.Serials = tmpPolicySerials;
						policiesDevicesList.Add(dr);
					}

					// The lookup key is the device id together with its serial list, so one id
					// with different serial lists gives separate rows.
					if( currentDevicesLookup.IsInList( deviceTypeMarker, tmpPolicySerials ) ) //check to see if the current device category exists in the datastructures
					{
						int deviceIndex = currentDevicesLookup.GetDevice( deviceTypeMarker, tmpPolicySerials );
						tempDeviceData = currentDevicesData[deviceIndex];
						thisDevicesLightweightGridData = currentLightweightGridData[deviceIndex];
					}
					else
					{
						thisDevicesLightweightGridData = new LightweightGridData();
						thisDevicesLightweightGridData.onGetImage +=
							new LightweightGridData.OnGetImage( OnGetImageForDevicesMasterLevel );
						thisDevicesLightweightGridData.onGetObject +=
							new LightweightGridData.OnGetObject( OnGetObjectForDevicesMasterLevel );
						thisDevicesLightweightGridData.onGetRealToVirtual +=
							new LightweightGridData.OnGetRealToVirtual( onGetRealToVirtualAlt );
						thisDevicesLightweightGridData.ChildData = new TSafeList<LightweightGridData>();

						tempDeviceData = new DeviceData();
						tempDeviceData.ChildType = UserChildData.ChildDataType.Device;
						tempDeviceData.DeviceChildData = new Dictionary<int, DeviceChildData>();

						tempDeviceData.DevGuid = policyDev.DeviceId;
						tempDeviceData.DevSerials = tmpPolicySerials;
						// For devices, DevId holds the device category, which the HasWriteAccess
						// lookup below uses.
						tempDeviceData.DevId = policyDev.DeviceCategory;

						thisDevicesLightweightGridData.TheUid = "c-" + tempDeviceData.DevGuid;

						tempDeviceData.SortedChildData = new TSafeMySortedList();
						int tempL1Index = currentDevicesData.Count;
						currentDevicesData.Add(
							tempL1Index,
							tempDeviceData );

						currentDevicesLookup.Add( deviceTypeMarker, tmpPolicySerials, tempL1Index );
						// The "2" prefix places devices after categories and ports.
						currentSortedDevicesList.Add( "2" + tempDeviceData.Description, tempL1Index );

						thisDevicesLightweightGridData.Index = tempL1Index;
						currentLightweightGridData.Add( thisDevicesLightweightGridData );
					}

					// retrieve user data

					LightweightGridData tempLightweightGridData = new LightweightGridData();
					tempLightweightGridData.onGetImage +=
						new LightweightGridData.OnGetImage( OnGetImageForDevicesDetailLevel );
					tempLightweightGridData.onGetObject +=
						new LightweightGridData.OnGetObject( OnGetObjectForDevicesDetailLevel );
					tempLightweightGridData.Index = thisDevicesLightweightGridData.PhysicChildData.Count;
					tempLightweightGridData.Parent = thisDevicesLightweightGridData;

					// retrieve user data
					DeviceChildData tempUserData = new DeviceChildData();
					tempUserData.UserName = policySettings.GetUserProperty( "name" );
					if( policySettings.HasUserProperty( "description" ) )
					{
						tempUserData.UserDescription = policySettings.GetUserProperty( "description" );
					}
					else
					{
						tempUserData.UserDescription = tempUserData.UserName;
					}
					tempUserData.IsGroup = policySettings.GetUserProperty( "isGroup" ) == "1";
					tempUserData.PowerUser = false;
					tempUserData.UserCRMIIndex = userCRMIIndex;
					tempUserData.SecondLevelCRMIIndex = secondLevelCRMIIndex;
					// Read and write values come straight from the device object, with no text
					// conversion.
					tempUserData.ReadAccess = policyDev.ReadAccess;
					tempUserData.WriteAccess = policyDev.WriteAccess;
					tempUserData.HasWriteAccess =
						ResourceStructures.deviceCategoryShowsImages[
							(ResourceStructures.DeviceCategories) tempDeviceData.DevId];

					int tempCRMIIndex = tempDeviceData.DeviceChildData.Count;
					tempDeviceData.DeviceChildData.Add(
						tempCRMIIndex,
						tempUserData );

					tempDeviceData.SortedChildData.Add( tempUserData.UserName, tempCRMIIndex );
					thisDevicesLightweightGridData.PhysicChildData.Add( tempLightweightGridData );





					// Runs when workDone is 1, 21, 41 and so on, and first checks for
					// cancellation.
					if( workDone % 20 == 1 )
					{
						// On cancellation it returns without the finish notification, leaving the
						// structures partly filled.
						if( devicesGridCancelThreadUpdate )
						{
							devicesGridThreadIsRunning = false;
							return;
						}

						// Progress is sent at most about once per second of elapsed time.
						TimeSpan ts = DateTime.Now - lastNotification;
						if( ts.Seconds > 0 )
						{
							DelegateFromThread dlgt =
								new DelegateFromThread( OnProgressNotificationFromThread );
							// Invoke waits until the UI thread has run the handler.
							this.Invoke( dlgt );
							lastNotification = DateTime.Now;
						}
					}
					// Only devices count here; categories and ports do not add to workDone.
					workDone++;
					secondLevelCRMIIndex++;
					policyDev = policySettings.GetNextUserDevice();
				}

				#region Sort again child data dictionaries

				// All rows are re-sorted after each user, walking keys 0..Count-1 by the invariant
				// above.
				for( int j = 0; j < currentDevicesData.Keys.Count; j++ )
				{
					currentDevicesData[j].SortedChildData.Sort( SortList );
				}

				#endregion

				// The same cancel and progress check, applied once per user.
				if( workDone % 20 == 1 )
				{
					if( devicesGridCancelThreadUpdate )
					{
						devicesGridThreadIsRunning = false;
						return;
					}

					TimeSpan ts = DateTime.Now - lastNotification;
					if( ts.Seconds > 0 )
					{
						DelegateFromThread dlgt =
							new DelegateFromThread( OnProgressNotificationFromThread );
						this.Invoke( dlgt );
						lastNotification = DateTime.Now;
					}
				}


				workDone++;
				// Moves to the next user's position for the child entries of the next pass.
				userCRMIIndex++;

				continuar = policySettings.MoveNextUser();
			}
			//at this point all grid content is complete finish background process
			currentSortedDevicesList.Sort( SortList );
			// Cleared before the finish call, so the handler sees the load as done.
			devicesGridThreadIsRunning = false;
			DelegateFromThread dlgtfinish = new DelegateFromThread( this.OnFinishNotificationFromThread );
			// The completion handler runs on the UI thread through a blocking Invoke.
			this.Invoke( dlgtfinish );
		}


		/// <summary>
		/// Given a policy, updates the view to show it
		/// </summary>
		/// <param name="policyName">Name of the policy to view</param>
		private void RefreshSecurityUsersView( string policyName )
		{
			// Same positioning rule as RefreshSecurityDevicesView, sharing currentPolicyName and
			// policySettings with it.
			if( currentPolicyName != policyName ) //if last page refreshed is not this one then follow
			{
				if( !policies.MoveToPolicy( policyName ) )
				{
					return;
				}
				policySettings = new PolicySettings( policies.GetProperty( "policyGUID" ) );
				currentPolicyName = policyName;
			}
			string thepolicyGuid = policies.GetProperty( "policyGUID" );

			// On the first visit, four empty structures are registered and the worker is started.
			// The users view keeps no lookup dictionary.
			if( !usersDictionary.ContainsKey( thepolicyGuid ) )
			{
				currentUsersData = new TSafeDictionary<int, UserData>();
				usersDictionary.Add( thepolicyGuid, currentUsersData );
				currentExpandedusers = new List<string>();
				usersExpandedDictionary.Add( thepolicyGuid, currentExpandedusers );

				currentSortedUsersList = new TSafeMySortedList();
				usersSortedDictionary.Add( thepolicyGuid, currentSortedUsersList );

				currentLightweightGridData = new TSafeList<LightweightGridData>();
				usersLightweightGridDataDictionary.Add( thepolicyGuid, currentLightweightGridData );
				// As in the devices view, nothing is bound here.
				StartUsersGridWorker(); //background thread to load grid
			}
			else
			{
				// Cached policy: the existing instances are reused without reloading.
				currentUsersData = usersDictionary[thepolicyGuid];
				currentExpandedusers = usersExpandedDictionary[thepolicyGuid];
				currentSortedUsersList = usersSortedDictionary[thepolicyGuid];
				currentLightweightGridData = usersLightweightGridDataDictionary[thepolicyGuid];

				// Expand and collapse actions are updated before the grid is rebound.
				ToggleExpandColapseActions();

				DataUtilities.BindToClassInstances( usersGrid, currentLightweightGridData, typeof( LightweightGridRow ), "ChildData" );

				// Expansion state is restored from the per-policy list.
				ExpandUsersTree();

				// The label is shown only when there are no top-level rows.
				lblNoPermissions.Visible = currentLightweightGridData.Count == 0;
			}

		}// end refreshsecurityvalue

		// Loads user/groups and completes data structures with the corresponding properties
		private void ReloadSecurity()
		{
			// Gives this thread a private copy of the UI culture for resource lookups.
			System.Threading.Thread.CurrentThread.CurrentUICulture = (CultureInfo)mainCultureInfo.Clone();
			// Cleared on both cancellation returns and at the end.
			userGridThreadIsRunning = true; //start th thread
			LANDETROLog.LogInfo( String.Format( "Started loading of data for users grid at {0}", DateTime.Now.ToLongTimeString() ) );
			string thepolicyGuid = policies.GetProperty( "policyGUID" );

			// Creates the four structures if no Refresh call registered them first.
			if( !usersDictionary.ContainsKey( thepolicyGuid ) )
			{
				currentUsersData = new TSafeDictionary<int, UserData>();
				usersDictionary.Add( thepolicyGuid, currentUsersData );
				currentExpandedusers = new List<string>();
				usersExpandedDictionary.Add( thepolicyGuid, currentExpandedusers );

				currentSortedUsersList = new TSafeMySortedList();
				usersSortedDictionary.Add( thepolicyGuid, currentSortedUsersList );
				currentLightweightGridData = new TSafeList<LightweightGridData>();
				usersLightweightGridDataDictionary.Add( thepolicyGuid, currentLightweightGridData );
			}

			// Points the current fields at this policy's entries.
			currentUsersData = usersDictionary[thepolicyGuid];
			currentExpandedusers = usersExpandedDictionary[thepolicyGuid];
			currentSortedUsersList = usersSortedDictionary[thepolicyGuid];
			currentLightweightGridData = usersLightweightGridDataDictionary[thepolicyGuid];

			// Load up grid data
			currentUsersData.Clear();
			// The data lists are emptied in place. currentExpandedusers is kept, so expansion
			// survives a reload.
			currentSortedUsersList.Clear();


			// Controlled-category mask: '1' per controlled id, padded or defaulted to all '0' as
			// in the devices view.
			string allowedDeviceCategories = new string('0', ResourceStructures.deviceCategoryNames.Count);
			if( policySettings.SelectNode( "ControlledDeviceCategories" ) )
			{
				allowedDeviceCategories = policySettings.GetNodeProperty( "deviceCategory" );

				if( allowedDeviceCategories == null )
				{
					allowedDeviceCategories = new string( '0', ResourceStructures.deviceCategoryNames.Count );
				}
				else if( allowedDeviceCategories.Length < ResourceStructures.deviceCategoryNames.Count )
				{
					allowedDeviceCategories += new string( '0', 24 );
					allowedDeviceCategories = allowedDeviceCategories.Substring(0, ResourceStructures.deviceCategoryNames.Count);
				}
			}

			// Controlled-port mask, built the same way.
			string allowedports = new string('0', ResourceStructures.portsNames.Count);
			if( policySettings.SelectNode( "ControlledPorts" ) )
			{
				allowedports = policySettings.GetNodeProperty( "ports" );

				if( allowedports == null )
				{
					allowedports = new string( '0', ResourceStructures.portsNames.Count );
				}
				else if( allowedports.Length < ResourceStructures.portsNames.Count )
				{
					allowedports += new string( '0', 24 );
					allowedports = allowedports.Substring(0, ResourceStructures.portsNames.Count);
				}
			}

			// retrieve power users - add them to data structures here
			currentLightweightGridData.Clear();

			// workDone counts devices plus one per user for the every-20 check. lastNotification
			// starts 800 ms back.
			int workDone = 0;
			DateTime lastNotification = DateTime.Now.AddMilliseconds( -800d );
			// A single top-level index is shared by power users and normal users. With 2 power
			// users and 3 users, the power users take 0 and 1 and the users take 2, 3 and 4.
			int masterIndex = 0;

			// Power users come from the "User" subnodes of "PowerUsers". They get no child rows,
			// ChildData, uid or CRMIIndex.
			if( policySettings.SelectNode( "PowerUsers" ) )
			{
				bool continuaraux = policySettings.MoveFirstSubNode( "User" );
				while( continuaraux )
				{
					LightweightGridData tempLightweightGridData = new LightweightGridData();
					tempLightweightGridData.onGetImage +=
						new LightweightGridData.OnGetImage( OnGetImageForUsersMasterLevel );
					tempLightweightGridData.onGetObject +=
						new LightweightGridData.OnGetObject( OnGetObjectForUsersMasterLevel );
					tempLightweightGridData.onGetRealToVirtual +=
						new LightweightGridData.OnGetRealToVirtual( this.onGetRealToVirtual );

					tempLightweightGridData.Index = masterIndex;

					UserData tempUserData = new UserData();
					tempUserData.PowerUser = true;
					tempUserData.Sid = policySettings.GetSubNodeProperty( "sid" );
					// The power-user tag is appended to the name, which is also its sort key.
					tempUserData.UserName = policySettings.GetSubNodeProperty( "name" ) +
											" " +
											Resources.SecurityPowerUserTag;
					if( policySettings.HasSubnodeProperty( "description" ) )
					{
						tempUserData.UserDescription = policySettings.GetSubNodeProperty( "description" ) +
														" " +
														Resources.SecurityPowerUserTag;
					}
					else
					{
						// Without a description, the tagged name is used.
						tempUserData.UserDescription = tempUserData.UserName;
					}
					tempUserData.IsGroup = policySettings.GetSubNodeProperty( "isGroup" ) == "1";

					// Data, sort entry and grid row are all added under the same masterIndex.
					currentUsersData.Add( masterIndex, tempUserData );

					currentSortedUsersList.Add( tempUserData.UserName, masterIndex );
					currentLightweightGridData.Add( tempLightweightGridData );
					masterIndex++;

					continuaraux = policySettings.MoveNextSubNode( "User" );
				}
			}



			//Goes through the users/group entries to retrieve their information
			bool continuar = policySettings.MoveFirstUser();
			// Counts normal users only, unlike masterIndex. In the example above, the third user
			// has CRMIIndex 2 but masterIndex 4.
			int userCRMIIndex = 0;
			// The number of non-power users, stored per policy at the end.
			int finalUsers = 0;

			while( continuar )
			{
				//add user slot to usersgriddata list
				LightweightGridData tempLightweightGridData = new LightweightGridData();
				tempLightweightGridData.onGetImage +=
					new LightweightGridData.OnGetImage( OnGetImageForUsersMasterLevel );
				tempLightweightGridData.onGetObject +=
					new LightweightGridData.OnGetObject( OnGetObjectForUsersMasterLevel );
				tempLightweightGridData.onGetRealToVirtual +=
						new LightweightGridData.OnGetRealToVirtual( this.onGetRealToVirtual );

				tempLightweightGridData.Index = masterIndex;

				//add user object
				UserData tempUserData = new UserData();
				// The position among normal users in the policy.
				tempUserData.CRMIIndex = userCRMIIndex;
				tempUserData.PowerUser = false;
				tempUserData.Sid = policySettings.GetUserProperty( "sid" );
				tempUserData.UserName = policySettings.GetUserProperty( "name" );
				if( policySettings.HasUserProperty( "description" ) )
				{
					tempUserData.UserDescription = policySettings.GetUserProperty( "description" );
				}
				else
				{
					tempUserData.UserDescription = tempUserData.UserName;
				}

				// The uid is the user name.
				tempLightweightGridData.TheUid = tempUserData.UserName;
				tempUserData.IsGroup = policySettings.GetUserProperty( "isGroup" ) == "1";

				currentUsersData.Add( masterIndex, tempUserData );

				currentSortedUsersList.Add( tempUserData.UserName, masterIndex );
				currentLightweightGridData.Add( tempLightweightGridData );
				finalUsers++;
				// Child containers are created after the row is already in the list.
				tempLightweightGridData.ChildData = new TSafeList<LightweightGridData>();
				tempUserData.UserChildData = new TSafeDictionary<int, UserChildData>();
				tempUserData.SortedChildData = new TSafeMySortedList();



				bool continuar2 = policySettings.MoveFirstUserDeviceCategory();
				// physicalObjectsCounter runs across all three kinds for a user and keys
				// UserChildData and the detail row Index. secondLevelIndex restarts per kind and
				// becomes CRMIIndex. With 2 categories, 1 port and 1 device, the counters are 0 to
				// 3 and the CRMIIndex values are 0, 1, 0, 0.
				int physicalObjectsCounter = 0;
				int secondLevelIndex = 0;
				while( continuar2 )
				{
					LightweightGridData tempPhysicalLevelLightweightGridData = new LightweightGridData();
					tempPhysicalLevelLightweightGridData.onGetImage +=
						new LightweightGridData.OnGetImage( OnGetImageForUsersDetailLevel );
					tempPhysicalLevelLightweightGridData.onGetObject +=
						new LightweightGridData.OnGetObject( OnGetObjectForUserDetailLevel );
					tempPhysicalLevelLightweightGridData.Index = physicalObjectsCounter;
					tempPhysicalLevelLightweightGridData.Parent = tempLightweightGridData;

					UserChildData tempUserLevelData = new UserChildData();
					tempUserLevelData.CRMIIndex = secondLevelIndex;
					tempUserLevelData.ChildType = UserChildData.ChildDataType.DeviceCategory;

					// With an empty id, ChildId and Controlled keep their defaults.
					if( policySettings.GetUserDeviceCategoryProperty( "id" ) != "" )
					{
						tempUserLevelData.ChildId =
						Convert.ToInt16( policySettings.GetUserDeviceCategoryProperty( "id" ) );
						tempUserLevelData.Controlled =
							allowedDeviceCategories[tempUserLevelData.ChildId] == '1';
					}

					// The priority is parsed with Convert.ToInt16, which throws on non-numeric
					// text.
					tempUserLevelData.Priority =
						Convert.ToInt16( policySettings.GetUserDeviceCategoryProperty( "priority" ) );
					// Only "1" grants access; any other value gives 0.
					if( policySettings.GetUserDeviceCategoryProperty( "readAccess" ) == "1" )
					{
						tempUserLevelData.ReadAccess = 1;
					}
					else
					{
						tempUserLevelData.ReadAccess = 0;
					}
					if( policySettings.GetUserDeviceCategoryProperty( "writeAccess" ) == "1" )
					{
						tempUserLevelData.WriteAccess = 1;
					}
					else
					{
						tempUserLevelData.WriteAccess = 0;
					}
					tempUserData.UserChildData.Add(
						physicalObjectsCounter,
						tempUserLevelData );
					// Children here are sorted by priority, unlike the devices view, which sorts
					// by user name.
					tempUserData.SortedChildData.Add( tempUserLevelData.Priority, physicalObjectsCounter );
					tempLightweightGridData.PhysicChildData.Add( tempPhysicalLevelLightweightGridData );
					physicalObjectsCounter++;
					secondLevelIndex++;

					continuar2 = policySettings.MoveNextUserDeviceCategory();
				}

				secondLevelIndex = 0;
				// Mirrors the category loop for ports, using the port mask.
				continuar2 = policySettings.MoveFirstUserPort();
				while( continuar2 )
				{
					LightweightGridData tempPhysicalLevelLightweightGridData = new LightweightGridData();
					tempPhysicalLevelLightweightGridData.onGetImage +=
						new LightweightGridData.OnGetImage( OnGetImageForUsersDetailLevel );
					tempPhysicalLevelLightweightGridData.onGetObject +=
						new LightweightGridData.OnGetObject( OnGetObjectForUserDetailLevel );
					tempPhysicalLevelLightweightGridData.Index = physicalObjectsCounter;
					tempPhysicalLevelLightweightGridData.Parent = tempLightweightGridData;

					UserChildData tempUserLevelData = new UserChildData();
					tempUserLevelData.CRMIIndex = secondLevelIndex;
					tempUserLevelData.ChildType = UserChildData.ChildDataType.Port;

					// Same empty-id rule as categories.
					if (policySettings.GetUserPortProperty("id") != "")
					{
						tempUserLevelData.ChildId =
						Convert.ToInt16(policySettings.GetUserPortProperty("id"));
						tempUserLevelData.Controlled =
							allowedports[tempUserLevelData.ChildId] == '1';
					}

					tempUserLevelData.Priority =
						Convert.ToInt16( policySettings.GetUserPortProperty( "priority" ) );
					if( policySettings.GetUserPortProperty( "readAccess" ) == "1" )
					{
						tempUserLevelData.ReadAccess = 1;
					}
					else
					{
						tempUserLevelData.ReadAccess = 0;
					}
					if( policySettings.GetUserPortProperty( "writeAccess" ) == "1" )
					{
						tempUserLevelData.WriteAccess = 1;
					}
					else
					{
						tempUserLevelData.WriteAccess = 0;
					}
					tempUserData.UserChildData.Add(
						physicalObjectsCounter,
						tempUserLevelData );
					tempUserData.SortedChildData.Add( tempUserLevelData.Priority, physicalObjectsCounter );
					tempLightweightGridData.PhysicChildData.Add( tempPhysicalLevelLightweightGridData );
					physicalObjectsCounter++;
					secondLevelIndex++;

					continuar2 = policySettings.MoveNextUserPort();
				}
				secondLevelIndex = 0;

				// Device entries for the user, read until null.
				var policyDev = policySettings.GetFirstUserDevice();
				while( policyDev != null )
				{
					LightweightGridData tempPhysicalLevelLightweightGridData = new LightweightGridData();
					tempPhysicalLevelLightweightGridData.onGetImage +=
						new LightweightGridData.OnGetImage( OnGetImageForUsersDetailLevel );
					tempPhysicalLevelLightweightGridData.onGetObject +=
						new LightweightGridData.OnGetObject( OnGetObjectForUserDetailLevel );
					tempPhysicalLevelLightweightGridData.Index = physicalObjectsCounter;
					tempPhysicalLevelLightweightGridData.Parent = tempLightweightGridData;

					bool addToDictionaries = true;
					UserChildData tempUserLevelData = new UserChildData();
					tempUserLevelData.CRMIIndex = secondLevelIndex;
					tempUserLevelData.ChildType = UserChildData.ChildDataType.Device;

					// With an empty DeviceId, no device is registered and guid, serials and
					// category stay unset, but the entry is still added below.
					if( policyDev.DeviceId != "" )
					{

						// Serials split on ';' with empty pieces dropped, as in the devices view.
						List<string> tmpPolicySerials = new List<string>(policyDev.Serial.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries));
						
						
						// Shared device list, adding each id and serial-list pair once.
						if (!policiesDevicesList.IsInList(policyDev.DeviceId, tmpPolicySerials))
						{				

							DeviceRow dr = new DeviceRow();
							dr.GuidString = policyDev.DeviceId;

							if( !string.IsNullOrEmpty( policyDev.Serial ) )
							{
								dr.Description = GetDeviceWithSerialDescription( policyDev.DeviceDescr, policyDev.Serial );
							}
							else
							{
								dr.Description = policyDev.DeviceDescr;
							}

							dr.VendorId = policyDev.VendorId;
							dr.ProductId = policyDev.OriginalDeviceId;
							dr.DeviceCategory = policyDev.DeviceCategory;
							dr.HardwareId = policyDev.HardwareId;
							dr.Serials = tmpPolicySerials;

							policiesDevicesList.Add(dr);
						}

						// The device is identified by its id plus serial list.
						tempUserLevelData.ChildGuid = policyDev.DeviceId;
						tempUserLevelData.ChildSerials = tmpPolicySerials;

						tempUserLevelData.ChildId = policyDev.DeviceCategory;
					}
					// Priority and access come straight from the device object.
					tempUserLevelData.Priority = policyDev.Priority;
					tempUserLevelData.ReadAccess = policyDev.ReadAccess;
					tempUserLevelData.WriteAccess = policyDev.WriteAccess;
					if( addToDictionaries )
					{
						tempUserData.UserChildData.Add(
							physicalObjectsCounter,
							tempUserLevelData );
						tempUserData.SortedChildData.Add( tempUserLevelData.Priority, physicalObjectsCounter );
						tempLightweightGridData.PhysicChildData.Add( tempPhysicalLevelLightweightGridData );
						physicalObjectsCounter++;
						secondLevelIndex++;
					}

					// When workDone is 1, 21, 41 and so on, it checks for cancellation and sends
					// progress at most about once a second.
					if( workDone % 20 == 1 )
					{
						if( userGridCancelThreadUpdate )
						{
							// Cancellation returns without the finish call and without updating
							// the non-power-user count.
							userGridThreadIsRunning = false;
							return;
						}

						TimeSpan ts = DateTime.Now - lastNotification;
						if( ts.Seconds > 0 )
						{
							DelegateFromThread dlgt =
								new DelegateFromThread( OnProgressNotificationFromThread );
							this.Invoke( dlgt );
							lastNotification = DateTime.Now;
						}
					}

					// Only devices count here, plus one per user below.
					workDone++;
					policyDev = policySettings.GetNextUserDevice();
				}

				// The same check, run once per user.
				if( workDone % 20 == 1 )
				{
					if( userGridCancelThreadUpdate )
					{
						userGridThreadIsRunning = false;
						return;
					}

					TimeSpan ts = DateTime.Now - lastNotification;
					if( ts.Seconds > 0 )
					{
						DelegateFromThread dlgt =
							new DelegateFromThread( OnProgressNotificationFromThread );
						this.Invoke( dlgt );
						lastNotification = DateTime.Now;
					}
				}


				// Orders this user's children by priority.
				tempUserData.SortedChildData.Sort( SortList );
				workDone++;
				masterIndex++;
				userCRMIIndex++;
				continuar = policySettings.MoveNextUser();
			}
			//at this point all grid content is complete finish background process

			if( usersTotalNonPowerusersDictionary.ContainsKey( thepolicyGuid ) )
			{
				usersTotalNonPowerusersDictionary.Remove( thepolicyGuid );
			}
			usersTotalNonPowerusersDictionary.Add( thepolicyGuid, finalUsers );
			// Cleared before the final sort and the finish call.
			userGridThreadIsRunning = false;
			currentSortedUsersList.Sort( SortList );

			DelegateFromThread dlgtfinish = new DelegateFromThread( this.OnFinishNotificationFromThread );
			// The finish handler runs on the UI thread.
			this.Invoke( dlgtfinish );
		}

		/// <summary>
		/// For "Disk" with "S1;S2", this gives "Disk (S1, S2)". Results over 256 characters keep
		/// only the first 256.
		/// </summary>
		private string GetDeviceWithSerialDescription( string descr, string serials )
		{
			string tmpdescr = descr + " (" + serials.Replace( ";", ", ") + ")";

			if( tmpdescr.Length > 256 )
			{
				tmpdescr = tmpdescr.Remove( 256 );
			}

			return tmpdescr;
		}

		#endregion
	} // End form
} // end of namespace
