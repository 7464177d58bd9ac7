#!/usr/bin/env bash
# Builds and tests the three libraries against the project's private MariaDB.
set -euo pipefail
cd "$(dirname "$0")"
database/start.sh
dotnet test MELRANEX.sln
